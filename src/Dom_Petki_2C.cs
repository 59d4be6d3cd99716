/*
 * Shows and changes a door whose state is saved as an integer under keyDorState. Opening walks the
 * follower to toPoint and plays the door animation and clip, and OpenDorEnd saves state 1. Taking
 * the item arms a poll in Update. Once "gMatrasik" is clear, the poll walks the follower to
 * closeDorPoint and plays the closing animation and clip, and EndCloseDor saves state 2. The star
 * button stays off from each walk until its end step.
 */
using UnityEngine;

public class Dom_Petki_2C : MonoBehaviour {

	public GameObject dorClose;
	public GameObject dorOpen;
	public GameObject dorDown;

	public GameObject AnimDorOpen;
	public GameObject AnimDorclose;
	public GameObject PetkaAnim;
	public GameObject hideAnimDefPetka;
	public string keyDorState;

	public PathFollower followObject;
	public Transform toPoint;
	public Transform closeDorPoint;

	int keyStay;

	public SimpleTalkClip.STClip[] openDorClip;
	public SimpleTalkClip.STClip[] CloseDorClip;

	// Use this for initialization
	void Start () {
		CheckDor();
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	bool isCheckEndTekeItem = false;

	void Update()
	{
		if(isCheckEndTekeItem)
		{
			if(!Singleton<SaveGame>.GetSingleton().gameInfo["gMatrasik"].AsBool)
			{
				isCheckEndTekeItem = false;
				WolofCloseDor();
			}
		}
	}

	void CheckDor()
	{
		// A value of 0 shows dorClose, 1 shows dorOpen and 2 shows dorDown. Any other value leaves
		// all three objects as they are.
		keyStay = Singleton<SaveGame>.GetSingleton().gameInfo[keyDorState].AsInt;

		switch(keyStay)
		{
		case 0:
			dorClose.SetActive(true);
			dorOpen.SetActive(false);
			dorDown.SetActive(false);
			break;
		case 1:
			dorClose.SetActive(false);
			dorOpen.SetActive(true);
			dorDown.SetActive(false);
			break;
		case 2:
			dorClose.SetActive(false);
			dorOpen.SetActive(false);
			dorDown.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// The star button is disabled during the walk and the door animation.
	/// </summary>
	public void FalowToDor()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		followObject.GoToPoint(toPoint.position);
		followObject.Finish = OpenDor;
	}

	public void OpenDor()
	{
		Debug.Log("open dor");
		hideAnimDefPetka.SetActive(false);
		AnimDorOpen.GetComponent<PackedSprite>().PlayAnim(0);
		dorClose.SetActive(false);
		// The end step is handed to AudioClipPlayer through tempForItem before the clip starts.
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = OpenDorEnd;
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(openDorClip);
	}

	public void OpenDorEnd()
	{
		hideAnimDefPetka.SetActive(true);
		dorOpen.SetActive(true);
		AnimDorOpen.SetActive(false);
		PetkaAnim.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		// Saving "1" makes later loads start with the open door.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyDorState,"1");
	}

	public void TakeMatrasick()
	{
		// Closing is not started here; it waits until the "gMatrasik" flag becomes false.
		isCheckEndTekeItem = true;
	}

	void WolofCloseDor()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		followObject.GoToPoint(closeDorPoint.position);
		followObject.Finish = CloseDor;
	}

	void CloseDor()
	{
		dorOpen.SetActive(false);
		hideAnimDefPetka.SetActive(false);
		PetkaAnim.SetActive(true);
		PetkaAnim.GetComponent<PackedSprite>().PlayAnim(1);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = EndCloseDor;
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(CloseDorClip);
	}

	public void EndCloseDor()
	{
		dorDown.SetActive(true);
		hideAnimDefPetka.SetActive(true);
		PetkaAnim.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		// Saving "2" makes CheckDor show dorDown on every later load.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyDorState,"2");
	}
}
