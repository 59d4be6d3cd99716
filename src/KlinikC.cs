/*
 * Runs the clinic kennel with two sequences chained through PathFollower.Finish callbacks and two
 * flags that Update polls. In the walk-in scare, Petka goes to the entrance and back, then speaks.
 * Feeding runs UseKonserva, GoToBudkaUse and PlayAnimKormit, then Update hands off to PlayAnimDog
 * and finally shows the resting kennel. The saved PokormilSobaku flag makes later loads start in
 * that resting state.
 */
using UnityEngine;
using System.Collections;

public class KlinikC : MonoBehaviour {
	public SimpleTalkClip.STClip[] Strashno;
	public SimpleTalkClip.STClip[] KormitFirst;
	public SimpleTalkClip.STClip[] KormitLast;
	public PathFollower petka;
	public Transform pPoinVhodit;
	public Transform pPointvihodit;
	public Transform pPointKormit;
	public PackedSprite petkaAnim;
	public GameObject BudkaBase;
	public PackedSprite BudkaJrot;
	public PackedSprite BudkaOtdihaet;

	bool isPlayAnimPetka;
	public bool isPlayAnimBudka;
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PokormilSobaku"].AsBool)
		{
			BudkaBase.SetActive(false);
			BudkaOtdihaet.gameObject.SetActive(true);
		}
		else
		{
			BudkaBase.SetActive(true);
			BudkaOtdihaet.gameObject.SetActive(false);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	// Update is called once per frame
	void Update () {
		if(isPlayAnimPetka)
		{
			// When Petka's feeding animation stops, the animated sprite is swapped back for the
			// walker and the dog part starts. The kennel check below then runs in the same Update
			// call, right after PlayAnimDog sets its flag.
			if(!petkaAnim.IsAnimating())
			{
				isPlayAnimPetka = false;
				petkaAnim.gameObject.SetActive(false);
				petka.gameObject.SetActive(true);
				PlayAnimDog();
			}
		}		
		if(isPlayAnimBudka)
		{
			
			if(!BudkaJrot.IsAnimating())
			{
				isPlayAnimBudka = false;
				BudkaJrot.gameObject.SetActive(false);
				BudkaOtdihaet.gameObject.SetActive(true);				
			}
		}
	}
	public void GoToBudka()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		petka.GoToPoint(pPoinVhodit.position);
		petka.Finish = GoBackPetka;
	}
	public void GoBackPetka()
	{
		StartCoroutine(SetAction());
	}
	public void PetkaTalkToVich()
	{
		Debug.Log("play");
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Strashno);
		
	}
	IEnumerator SetAction()
	{
		// Waiting for the end of the frame means the new route and Finish are assigned after the
		// GoBackPetka callback has returned, not inside it.
		yield return new WaitForEndOfFrame();
		petka.GoToPoint(pPointvihodit.position);
		petka.Finish = PetkaTalkToVich;
	}
	///item
	public void UseKonserva()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KormitFirst);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = GoToBudkaUse;
	}
	public void GoToBudkaUse()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		// The flags are saved when the walk starts, before any animation plays, so a reload from
		// here already shows the resting kennel.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PokormilSobaku", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Konservi", "false");
		petka.GoToPoint(pPointKormit.position);
		petka.Finish = PlayAnimKormit;
	}
	public void PlayAnimKormit()
	{		
		// The walking PathFollower is hidden while the separate animated sprite plays animation 2.
		petka.gameObject.SetActive(false);
		petkaAnim.gameObject.SetActive(true);
		petkaAnim.PlayAnim(2);
		isPlayAnimPetka = true;		
	}
	void PlayAnimDog()
	{
		// Petka walks to the exit while the kennel animation plays, so LastSpeech and the kennel
		// swap finish independently of each other.
		petka.GoToPoint(pPointvihodit.position);
		petka.Finish = LastSpeech;
		BudkaBase.SetActive(false);
		BudkaJrot.gameObject.SetActive(true);
		BudkaJrot.PlayAnim(0);
		isPlayAnimBudka = true;
	}
	public void LastSpeech()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KormitLast);
	}
}
