/*
 * Runs the room where four pillars and an altar are placed; once all five placement flags in the
 * save data are true, it marks the laser for deactivation and loads Dung11. Item use methods hand
 * a Plant method to AudioClipPlayer.tempForItem instead of placing at once, and each pillar
 * placement ends by rechecking all five flags. Vich's two actions walk the character to a point,
 * swap it for an animation object, and let Update poll that animation each frame to restore the
 * character and the UI.
 */
using UnityEngine;

public class Dung05 : MonoBehaviour {

	public GameObject stolbFire;
	public GameObject stolbAir;
	public GameObject stolbGround;
	public GameObject stolbWater;


	public GameObject udarAnim;
	public PathFollower vich;
	public Transform pointToGroundUdar;
	/// <summary>
	/// Set when the strike animation starts; Update clears it before calling EndVichPlayUdar so the
	/// end step runs only once.
	/// </summary>
	bool isPlayAnimudar = false;

	public Transform pointToVistril;
	public GameObject vistrilAnim;
	public GameObject muhaSGaykoy;
	public GameObject muha;
	bool isPlayAnimVistrel= false;

	public GameObject altar;

	public SimpleTalkClip.STClip[] talkPlantMatrasick;

	public SimpleTalkClip.STClip[] firstSpechOnLocation;


	void Start () {

		// The flag is written back as false right after the speech, so the greeting plays only on
		// the first visit whose save still holds true.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Dung05_First_Zahod"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpechOnLocation,0,null);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dung05_First_Zahod","false");
		}


		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}
	

	void Update () {
		// The activeSelf check keeps the end step from firing while the strike object is inactive.
		if(isPlayAnimudar && ! udarAnim.gameObject.GetComponent<PackedSprite>().IsAnimating() && udarAnim.activeSelf)
		{
			isPlayAnimudar = false;
			EndVichPlayUdar();
		}

		if(isPlayAnimVistrel)
		{
			// normalizedTime counts completed loops of layer 0's current state, so a value above 1
			// means the clip has played through once; at 0.5 it is half done and nothing happens.
			if(vistrilAnim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime>1f)
			{
				isPlayAnimVistrel= false;
				EndVichPlayVistrel();
			}
		}
	}
	
	
	public void UseStolbFire()
	{
		// Stores the placement method as a delegate; planting happens only when AudioClipPlayer
		// invokes tempForItem.
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlantStolbFire;
	}
	
	
	public void PlantStolbFire()
	{
		stolbFire.SetActive(true);
		stolbFire.audio.Play();
		// Marks the pillar placed and clears the flag of the item it used, here ChanLava, which
		// Dung10C sets to true.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_StolbFire","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("ChanLava","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
		CheckPlantsObjects();
	}
	
	public void UseStolbAir()
	{
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlantStolbAir;
	}
	
	
	public void PlantStolbAir()
	{
		stolbAir.SetActive(true);
		stolbAir.audio.Play();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_StolbAir","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Samolet","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
		CheckPlantsObjects();
	}
	
	public void UseStolbGround()
	{
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlantStolbGround;
	}
	
	
	public void PlantStolbGround()
	{
		stolbGround.SetActive(true);
		stolbGround.audio.Play();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_StolbGround","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Gorshock","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
		CheckPlantsObjects();
	}
	
	public void UseStolbWater()
	{
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlantStolbwater;
	}
	
	
	public void PlantStolbwater()
	{
		stolbWater.SetActive(true);
		stolbWater.audio.Play();

		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_StolbWoter","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Butilka","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
		CheckPlantsObjects();
	}


	public void CheckPlantsObjects()
	{

		// All five flags must be true; the altar flag comes from PlantAltar and the other four
		// from the pillar methods, so the order of placement does not matter.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Plant_StolbFire"].AsBool && 
		   Singleton<SaveGame>.GetSingleton().gameInfo["Plant_AltarMatrasick"].AsBool &&
		   Singleton<SaveGame>.GetSingleton().gameInfo["Plant_StolbWoter"].AsBool &&
		   Singleton<SaveGame>.GetSingleton().gameInfo["Plant_StolbGround"].AsBool &&
		   Singleton<SaveGame>.GetSingleton().gameInfo["Plant_StolbAir"].AsBool)
		{
			Debug.Log("Deactivate Laser");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Deactivate_Laser","true");

			// Dung11 reads Deactivate_Laser at Start to play the laser shutdown and then loads
			// Dung05 again.
			Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung11");

		}
	}




	public void VichUsedUdar()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		vich.GoToPoint(pointToGroundUdar.position);
		vich.Finish = VichPlayAnimUdar;
	}
	
	public void VichPlayAnimUdar()
	{
		vich.gameObject.SetActive(false);
		udarAnim.SetActive(true);
		udarAnim.GetComponent<PackedSprite>().PlayAnim(0);



		isPlayAnimudar = true;
		
	}
	
	
	void EndVichPlayUdar()
	{
		vich.gameObject.SetActive(true);
		udarAnim.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Vich();
		
	}





	public void VichUsedVistrel()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		vich.GoToPoint(pointToVistril.position);
		vich.Finish = VichPlayAnimvistrel;
	}
	
	public void VichPlayAnimvistrel()
	{
		vich.gameObject.SetActive(false);
		vistrilAnim.SetActive(true);
		
		
		
		isPlayAnimVistrel = true;


			// The nut-carrying fly is hidden and the save flags change as soon as the shot starts,
			// while the free fly object appears only in EndVichPlayVistrel.
			muhaSGaykoy.SetActive(false);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_AltarMuhaSGaykoy","false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("gMuha","true");

		
	}
	
	
	void EndVichPlayVistrel()
	{
		vich.gameObject.SetActive(true);
		vistrilAnim.SetActive(false);
		
		muha.SetActive(true);
		
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Vich();
		
	}



	public void UseStolbAltar()
	{
		// Reads the key Muha; nothing happens unless it is true.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Muha"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(talkPlantMatrasick,0,null);
			// The five-flag check is queued behind the speech, while PlantAltar sets the altar
			// flag at once, so that flag is already true when the delegate runs.
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = CheckPlantsObjects;
			PlantAltar();
		}
	}
	
	
	public void PlantAltar()
	{
		altar.SetActive(true);
		altar.audio.Play();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_AltarMatrasick","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Matrasik","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
		
	}
}
