/*
 * Plays AnimationsC as a scripted intro scene: each step starts its sprite animation and optional
 * sound with subtitles, and steps with isChekAndSound hold the sequence until the sound stops or
 * SkipTalk is called. Steps without it advance one per frame. After the last step it asks
 * IntroController for the next scene and deactivates its parent.
 */
using UnityEngine;

public class KranController : AnimClip {


	public AClip[] AnimationsC;
	/// <summary>
	/// Index of the next step to start; indexPlay-1 is the step now playing, which Update relies on
	/// Start having set up.
	/// </summary>
	private int indexPlay;

	
	private bool wait;

	public GameObject ButtonSkip;

	void Start () 
	{
		PlayNextAnim();

	}
	

	void Update () 
	{

		if (!wait) 
		{
			// The skip button appears once more than two steps have started.
			if (indexPlay > 2) 
			{
				Singleton<IntroController>.GetSingleton().SkipButton(true);
			}
			PlayNextAnim();
			if (AnimationsC[indexPlay-1].loopAnimation) 
			{
				if (!AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().IsAnimating()) 
				{
					AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().PauseAnim();
				}
			}
		}
		else
		{
			// A step with no Sound leaves the previous clip on the AudioSource, so its wait lasts
			// only while that clip is still playing.
			if (!audio.isPlaying) 
			{
				wait = false;
			}
			// Looping steps restart their animation whenever it stops, for as long as the wait
			// lasts.
			if (AnimationsC[indexPlay-1].loopAnimation) 
			{
				if (!AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().IsAnimating()) 
				{
					AnimationsC[indexPlay-1].sprite.GetComponent<PackedSprite>().PlayAnim(AnimationsC[indexPlay-1].Anim);
				}
			}
		}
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
			// Deactivating the parent triggers OnDisable, which hides the skip button and
			// subtitles.
			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}
	
	
	
	void OnDisable ()
	{
		Singleton<IntroController>.GetSingleton().SkipButton(false);
		Singleton<SubtitlesController>.GetSingleton().HideSuntitles();
	}
	
	public void SkipTalk () 
	{
		// Has no effect during the first step; afterwards it ends the current wait even while the
		// sound still plays.
		if (indexPlay > 1) 
		{
			wait = false;
		}
	}
}
