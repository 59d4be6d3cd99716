/*
 * Shows the laser room and, when Dung05 has set Deactivate_Laser, runs its shutdown: both
 * characters are hidden, the laser stays on for 1.5 seconds, the save flags are rewritten, the
 * shutdown animation plays and its end loads Dung05. Otherwise the laser is shown from
 * Laser_System and a one-time speech plays if the shutdown has happened. Petka and Vich each have
 * a discharge action that walks the character to a point and plays three sprites together, with
 * Update polling only the first to restore the scene.
 */
using UnityEngine;
using System.Collections;

public class Dung11 : MonoBehaviour 
{

	public GameObject laserON;
	public GameObject laserOFF;

	public PathFollower petka;
	public PathFollower vich;
	public Transform pointPetka;
	public Transform pointVich;

	public PackedSprite petkaAnim;
	public PackedSprite petkaAnim1;
	public PackedSprite petkaAnim2;

	public PackedSprite vichAnim;
	public PackedSprite vichAnim1;
	public PackedSprite vichAnim2;
	
	bool isPlayAnimPetka = false;
	bool isPlayAnimVich = false;


	public PackedSprite animOffLaser;
	bool isPlayAnimOffLaser = false;

	public SimpleTalkClip.STClip[] speechPosleAltarya;

	void Start () 
	{
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Deactivate_Laser"].AsBool)
		{
			petka.gameObject.SetActive (false);
			vich.gameObject.SetActive (false);
			laserON.SetActive(true);
			laserOFF.SetActive(false);
			// The coroutine waits so the lit laser is visible before it goes out.
			StartCoroutine (WaitTime (1.5f));
		}
		else
		{
			if(Singleton<SaveGame>.GetSingleton().gameInfo["Laser_System"].AsBool)
			{
				laserON.SetActive(true);
				laserOFF.SetActive(false);
			}
			else
			{
				laserON.SetActive(false);
				laserOFF.SetActive(true);
			}

			if(Singleton<SaveGame>.GetSingleton().gameInfo["Dung05_Posle_Altarya_Zahod"].AsBool)
			{
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(speechPosleAltarya,0,null);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dung05_Posle_Altarya_Zahod","false");
			}
		}
		// PutCharacter runs on both branches, including when the characters were just hidden.
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();

		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}


	IEnumerator WaitTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Both laser flags are cleared so the next visit takes the else branch with the laser off;
		// Dung05_Posle_Altarya_Zahod is set so that visit plays the speech once.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Deactivate_Laser","false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Laser_System","false");

		laserON.SetActive(false);
		animOffLaser.gameObject.SetActive (true);
		// Update watches this animation and loads Dung05 when it stops.
		isPlayAnimOffLaser = true;
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dung05_Posle_Altarya_Zahod","true");
	}

	void Update () 
	{
		
		
		if(isPlayAnimPetka && ! petkaAnim.IsAnimating())
		{
			isPlayAnimPetka = false;
			EndPlayAnimPetka();
			
		}

		
		if(isPlayAnimVich && ! vichAnim.IsAnimating())
		{
			isPlayAnimVich = false;
			EndPlayAnimVich();
			
		}

		if(isPlayAnimOffLaser && ! animOffLaser.IsAnimating())
		{
			isPlayAnimOffLaser = false;
			
			EndOffAnimLaser();
			
		}
		
	}



	public void PetkaUseRazryad()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		
		petka.GoToPoint(pointPetka.position);
		petka.Finish = PlayAnimPetkaRazryad;
	}
	
	public void PlayAnimPetkaRazryad()
	{
		petka.gameObject.SetActive(false);
		petkaAnim.gameObject.SetActive(true);
		petkaAnim1.gameObject.SetActive(true);
		petkaAnim2.gameObject.SetActive(true);
		
		isPlayAnimPetka = true;
		// Three sprites start together but only petkaAnim ends the action, so the other two are
		// hidden at its end whether or not they have finished.
		petkaAnim.PlayAnim(2);
		petkaAnim1.PlayAnim(0);
		petkaAnim2.PlayAnim(1);
		
	}
	
	void EndPlayAnimPetka()
	{
		petka.gameObject.SetActive(true);
		petkaAnim.gameObject.SetActive(false);
		petkaAnim1.gameObject.SetActive(false);
		petkaAnim2.gameObject.SetActive(false);
		
		
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Walk();
		
	}
	
	
	
	
	public void VichUseRazryad()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		
		vich.GoToPoint(pointVich.position);
		vich.Finish = PlayAnimVichRazryad;
	}
	
	public void PlayAnimVichRazryad()
	{
		vich.gameObject.SetActive(false);
		vichAnim.gameObject.SetActive(true);
		vichAnim1.gameObject.SetActive(true);
		vichAnim2.gameObject.SetActive(true);
		
		isPlayAnimVich = true;
		vichAnim.PlayAnim(2);
		vichAnim1.PlayAnim(0);
		vichAnim2.PlayAnim(1);

	}
	
	void EndPlayAnimVich()
	{
		vich.gameObject.SetActive(true);
		vichAnim.gameObject.SetActive(false);
		vichAnim1.gameObject.SetActive(false);
		vichAnim2.gameObject.SetActive(false);
		
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Vich();
		
	}


	void EndOffAnimLaser()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung05");
	}

}
