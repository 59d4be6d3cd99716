/*
 * Runs an ending. UseButton walks the follower to pointButton, and PlayAnim swaps the follower for
 * a click sprite and plays a talk. Update waits for the sprite's AudioSource to stop before
 * calling KameraVibro. KameraVibro stops both walk controllers, enables this object's Animator and
 * starts a coroutine that plays the credits movie, shows the end sprite and quits.
 */
using UnityEngine;
using System.Collections;

public class Dung03 : MonoBehaviour {

	public Transform pointButton;
	public PathFollower petka;
	public SimpleTalkClip.STClip[] vichTalk;
	public PackedSprite playClick;
	public MoveAnimationChar petkaWalkC;
	public MoveAnimationChar vichWalkC;
	
	public bool isPlayanim = false;

	bool isQuite = false;

	public Vector3 positionRight;
	public GameObject moveLoc1;
	public GameObject moveLoc2;
	
	// Use this for initialization
	void Start () {
		// Arriving from "Dung06" places this object at positionRight and swaps the active move
		// object.
		if(Singleton<SaveGame>.GetSingleton().lastLoaction == "Dung06")
		{
			transform.position = positionRight;
			moveLoc1.SetActive(false);
			moveLoc2.SetActive(true);
		}

		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	void Update()
	{
		if(isPlayanim)
		{
			if(!playClick.GetComponent<AudioSource>().isPlaying)
			{
				isPlayanim = false;
				KameraVibro();
			}
		}
	}

	public void UseButton()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		petka.GoToPoint(pointButton.position);
		petka.Finish = PlayAnim;
	}

	public void PlayAnim()
	{
		playClick.gameObject.SetActive(true);
		petka.gameObject.SetActive(false);
		playClick.PlayAnim(0);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(vichTalk);
		isPlayanim = true;
	}

	void KameraVibro()
	{
		petkaWalkC.isNotWorck = true;
		vichWalkC.isNotWorck = true;
		gameObject.GetComponent<Animator>().enabled = true;
		StartCoroutine(waitVbro());
	}

	IEnumerator waitVbro()
	{
		yield return new WaitForSeconds(1f);
		// A Lang of "RU" picks credits-RU.mp4, and any other value picks credits-EN.mp4.
		if(ImLoc.Lang == "RU")
		{
			Handheld.PlayFullScreenMovie("credits-RU.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
		}
		else
		{
			Handheld.PlayFullScreenMovie("credits-EN.mp4",Color.black,FullScreenMovieControlMode.CancelOnInput);
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The end sprite shows for 3.5 seconds before Application.Quit.
		Singleton<UiZvezda>.GetSingleton().ShowEndStprite();
		yield return new WaitForSeconds(3.5f);
		Application.Quit();
	}

	public void ShowVideo()
	{
	}
}
