/*
 * Opens the door through a button Petka presses. Pressing plays a speech and queues the walk, then
 * a click animation runs, followed by the door animation, each detected as finished in Update; the
 * end saves Dun12_doorOpen, which Start reads to show the open door and hide the button on later
 * visits.
 */
using UnityEngine;

public class Dung12 : MonoBehaviour {

	public SimpleTalkClip.STClip[] firstSpechOnLocation;
	public SimpleTalkClip.STClip[] useButton;
	public SimpleTalkClip.STClip[] lastSpeechUseButton;

	public PathFollower petka;
	public Transform pointToKnopka;
	public PackedSprite petkaAnim;
	public PackedSprite doorAnim;
	bool isPlayAnimClick = false;
	bool isPlayAnimDoor = false;

	public GameObject knopka;
	public GameObject dver_open;
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Dun12_doorOpen"].AsBool)
		{
			dver_open.SetActive(true);
			knopka.SetActive(false);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();

		if(Singleton<SaveGame>.GetSingleton().gameInfo["Dung12_First_Zahod"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpechOnLocation,0,null);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dung12_First_Zahod","false");
		}

	}

	// Update is called once per frame
	void Update () {
		if(isPlayAnimClick && ! petkaAnim.IsAnimating())
		{
			isPlayAnimClick = false;
		
			AnimPlayDor();
			
		}
		
		
		// Chained after the click: AnimPlayDor raises this flag once the click sprite has stopped.
		if(isPlayAnimDoor && ! doorAnim.IsAnimating())
		{
			isPlayAnimDoor = false;
			EndPlayAnim();
			
		}
	
	}


	public void UseButton()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(useButton,0,null);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = FollowToKnopka;
	}

	public void FollowToKnopka () {
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		
		petka.GoToPoint(pointToKnopka.position);
		petka.Finish = AnimPlayClick;
	}

	public void AnimPlayClick()
	{
		petka.gameObject.SetActive(false);
		petkaAnim.gameObject.SetActive(true);
		petkaAnim.PlayAnim(1);
		// The button is hidden as the press starts, but the door flag is written only after the
		// door animation ends, so Start restores the open door only once the whole sequence has
		// finished.
		knopka.SetActive(false);
		isPlayAnimClick = true;

	}

	void AnimPlayDor()
	{
		petka.gameObject.SetActive(true);
		petkaAnim.gameObject.SetActive(false);
		doorAnim.gameObject.SetActive(true);
		doorAnim.PlayAnim(0);
		isPlayAnimDoor = true;
	}

	void EndPlayAnim()
	{
		knopka.SetActive(false);
		doorAnim.gameObject.SetActive(false);
		dver_open.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dun12_doorOpen","true");


		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Hand();

		// The closing speech plays after the UI is restored.
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(lastSpeechUseButton,0,null);
	}


}
