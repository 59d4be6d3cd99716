/*
 * Restores and drives the room where the wheel and then the glasses are placed. Placing the
 * glasses requires the wheel flag and runs two animations in a row, both polled by Update: the
 * placing animation hands over to the rising animation, which swaps in the new laser and ground,
 * and only its end writes the save flags and brings the walking character back. Start rebuilds the
 * same scene swap from the saved flags on later visits.
 */
using UnityEngine;

public class Dung06 : MonoBehaviour {

	public GameObject Ochki;
	public GameObject Rul;	
	public GameObject LaserOld;
	public GameObject LaserNew;

	public GameObject OldGround;
	public GameObject newground;

	public SimpleTalkClip.STClip[] WichTalkRul;
	public Transform pointPlantRul;
	public PackedSprite AnimPlant;
	public PathFollower vichWalk;
	/// <summary>
	/// Each flag is set when its animation starts and cleared in Update before its follow-up runs,
	/// so every step fires once.
	/// </summary>
	bool isPlayengRul = false;
	bool isPlayengSochki = false;
	bool isPlayUp = false;

	public Transform pointPlantSochki;
	public PackedSprite AnimPlantSochki;
	public PackedSprite AnimUpVich;

	void Start () {
	


		if(Singleton<SaveGame>.GetSingleton().gameInfo["Plant_Rul"].AsBool)
		{
			Rul.SetActive(true);
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Plant_Ochki"].AsBool)
		{
			Ochki.SetActive(true);
			LaserOld.SetActive(false);
			LaserNew.SetActive(true);
			OldGround.SetActive(false);
			newground.SetActive(true);
		}

		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();

		// Written on every load, not only the first.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("First_Dung06","true");
	}
	


	void Update () {
	
		if(isPlayengRul && ! AnimPlant.IsAnimating())
		{
			isPlayengRul = false;
			EndPlandRul();
		}
		if(isPlayengSochki && ! AnimPlantSochki.IsAnimating())
		{
			isPlayengSochki = false;
			PlayUpVich();
		}

		if(isPlayUp && ! AnimUpVich.IsAnimating())
		{
			isPlayUp = false;
			EndPlandSochki();
		}
		
	}


	public void PlantRul()
	{
		// The walk is queued as a delegate before the speech starts; nothing moves until
		// AudioClipPlayer invokes tempForItem.
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = WalkToPoint;
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(WichTalkRul,0,null);
	}

	public void WalkToPoint()
	{
		vichWalk.GoToPoint(pointPlantRul.position);
		vichWalk.Finish = PlayAnimPlantRul;
	}

	public void PlayAnimPlantRul()
	{
		AnimPlant.gameObject.SetActive(true);
		AnimPlant.PlayAnim(0);
		isPlayengRul = true;
		vichWalk.gameObject.SetActive(false);
	}

	void EndPlandRul()
	{

		Debug.Log("plant rul");
		Rul.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_Rul","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Rul","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		AnimPlant.gameObject.SetActive(false);
		vichWalk.gameObject.SetActive(true);
		
	}



	public void PlandSochku()
	{
		// Without a placed wheel the glasses cannot be placed; the call only logs.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Plant_Rul"].AsBool)
		{
			vichWalk.GoToPoint(pointPlantSochki.position);
			vichWalk.Finish = PlayAnimSochki;
		}
		else
		{

			Debug.Log("ne Stoit Rul");
		}
	}

	public void PlayAnimSochki()
	{
		AnimPlantSochki.gameObject.SetActive(true);
		AnimPlantSochki.PlayAnim(1);
		isPlayengSochki = true;
		vichWalk.gameObject.SetActive(false);

	}


	public void PlayUpVich()
	{
		AnimPlantSochki.gameObject.SetActive(false);
		AnimUpVich.gameObject.SetActive(true);
		AnimUpVich.PlayAnim(2);
		// The scene is switched here, at the start of the rising animation, and set again in
		// EndPlandSochki together with the save flags, so a load during the animation still shows
		// the old state.
		Ochki.SetActive(true);
		LaserOld.SetActive(false);
		LaserNew.SetActive(true);
		OldGround.SetActive(false);
		newground.SetActive(true);

		isPlayUp =  true;


	}

	void EndPlandSochki()
	{
		Debug.Log("plant ochki");
		Ochki.SetActive(true);
		LaserOld.SetActive(false);
		LaserNew.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Plant_Ochki","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("COchki","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		OldGround.SetActive(false);
		newground.SetActive(true);
		AnimUpVich.gameObject.SetActive(false);
		vichWalk.gameObject.SetActive(true);
	}


}
