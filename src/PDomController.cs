/*
 * Plays AnimationsC like KranController, but in two visits. On the first visit steps 0 to 13 play,
 * then the next intro scene is requested and isHomePetka is set on IntroController; a later
 * instance starts at step 14 and plays to the end. Steps with isChekAndSound wait for their sound
 * to stop or for SkipTalk, and the subtitles are hidden when the sound ends.
 */
using UnityEngine;

public class PDomController : AnimClip {


	public AClip[] AnimationsC;
	private int indexPlay;
	
	
	private bool wait;

	private bool disable;

	public GameObject ButtonSkip;

	void Start () 
	{

		if (Singleton<IntroController>.GetSingleton().isHomePetka) {
			// Resumes at step 14; AnimationsC needs at least 14 entries for this.
			indexPlay = 14;
		}
		PlayNextAnim();


	}


	void Update () 
	{
		
		if (!wait) 
		{
			// The skip button shows from the first step on.
			if (indexPlay > 0) 
			{
				Singleton<IntroController>.GetSingleton().SkipButton(true);
			}
			if (AnimationsC[indexPlay-1].loopAnimation) 
			{
				AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().PlayAnim(2);
			}

			// Example with 20 steps: the first visit stops once indexPlay reaches 14; the second
			// visit plays steps 14 to 19, and PlayNextAnim's end branch then requests the next
			// scene.
			if (indexPlay == 14 && !Singleton<IntroController>.GetSingleton().isHomePetka) 
			{
				Singleton<IntroController>.GetSingleton().NextPlayScenes();
				gameObject.transform.parent.gameObject.SetActive(false);
				// The flag stays on the IntroController singleton, so the next instance of this
				// scene resumes at step 14.
				Singleton<IntroController>.GetSingleton().isHomePetka = true;
			}
			else 
			{
				PlayNextAnim();
			}
		}
		else
		{
			if (!audio.isPlaying) 
			{
				// Subtitles are hidden as soon as the sound stops, not when the next step starts.
				wait = false;
				Singleton<SubtitlesController>.GetSingleton().HideSuntitles();
			}
			if (AnimationsC[indexPlay-1].loopAnimation) 
			{
				if (!AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().IsAnimating()) 
				{
					AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().PlayAnim(AnimationsC[indexPlay-1].Anim);
				}
			}
		}
	}


	void OnDisable ()
	{
		disable = true;
		Singleton<IntroController>.GetSingleton().SkipButton(false);
		Singleton<SubtitlesController>.GetSingleton().HideSuntitles();
	}

	private void PlayNextAnim () 
	{

		if (AnimationsC.Length != indexPlay) 
		{
			if (AnimationsC[indexPlay].Sound != null) 
			{
				audio.clip = AnimationsC[indexPlay].Sound;
				audio.Play();
				Singleton<SubtitlesController>.GetSingleton().GetSubtitles(audio.clip.name);
			}
			wait = AnimationsC[indexPlay].isChekAndSound;
			AnimationsC[indexPlay].sprite.GetComponent<PackedSprite>().PlayAnim(AnimationsC[indexPlay].Anim);
			indexPlay ++;
		}
		else 
		{
			Singleton<IntroController>.GetSingleton().NextPlayScenes();
			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}


	public void SkipTalk () 
	{
		// Has no effect during the first step; afterwards it ends the current wait at once.
		if (indexPlay > 1) 
		{
			wait = false;
		}
	}
}
