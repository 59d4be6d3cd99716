/*
 * Watches checkSound's audio to end an IntroControllerBB piece. Normal pieces call NextLoc once
 * when the sound stops. With isPetka set, the stop instead activates Uhodit and deactivates
 * checkSound and towAnimation, and once Uhodit's sound has also stopped, EndIntro is called and
 * this object deactivates.
 */
using UnityEngine;

public class SceneEndBBIntro : MonoBehaviour {



	public GameObject checkSound;
	public bool isPetka;
	public GameObject Uhodit;

	public bool isTowAnimation;
	public GameObject towAnimation;

	public bool ischeck = true;


	void Start () 
	{
		if (isPetka) {
			// Petka pieces never call NextLoc.
			ischeck = false;
		}
	}
	

	void Update () 
	{

		if (!checkSound.audio.isPlaying && ischeck) 
		{
			ischeck = false;
			Singleton<IntroControllerBB>.GetSingleton().NextLoc();
		}

		if (isPetka) 
		{
			if (!checkSound.audio.isPlaying) 
			{
				Uhodit.SetActive(true);
				isPetka = false;
				checkSound.SetActive(false);
				towAnimation.SetActive(false);
			}
		}
		else
		{
			// Also runs for normal pieces, but cannot fire while checkSound stays active.
			if (!checkSound.activeSelf && !Uhodit.audio.isPlaying) 
			{
				Singleton<IntroControllerBB>.GetSingleton().EndIntro();
				gameObject.SetActive(false);
			}
		}

		if (isTowAnimation) 
		{
			// towAnimation appears while the sound still plays but the sprite animation has
			// stopped.
			if ( checkSound.audio.isPlaying && !checkSound.GetComponent<PackedSprite>().IsAnimating()) 
			{
				towAnimation.SetActive(true);
			}
		}
	}
}
