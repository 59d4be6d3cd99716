/*
 * Plays a sequence of voiced talk clips, each paired with a sprite, with subtitles, and swaps the
 * menu for a skip frame while talking. PlayClicp starts one clip and records the array, index and
 * an optional requesting object. Update then polls the AudioSource each frame. While audio plays
 * it keeps the speaker's talk animation looping. When audio stops it chains to the next clip,
 * hands over to the requesting object's SimpleTalk, or ends the dialogue and runs the one-shot
 * tempForItem callback.
 */
using UnityEngine;

public class AudioClipPlayer : Singleton<AudioClipPlayer> {

	public GameObject SkipWrame, UIMenu;

	SimpleTalkClip.STClip[] tempClips;
	int index;
	/// <summary>
	/// Any callback set here runs once, after the whole dialogue ends and the menu is restored.
	/// </summary>
	AudioClip audio;
	AudioSource ASource;
	bool isPlayClip, isNextPlayClip;
    GameObject tempRequastObject;
    public System.Action tempForItem;


    void Start() {
        SkipWrame.SetActive(false);
    }

	void Awake () {
		// The AudioSource is cached in Awake so that Start, Update and PlayClicp can use it.
		ASource = gameObject.GetComponent<AudioSource>();
	}

    void Update()
    {
        if (isPlayClip)
        {
            // StopPlayClip also lands here, because it only stops the source, so a skipped clip
            // still advances the chain like a finished one.
            if (!ASource.isPlaying)
            {
                if (!isNextPlayClip)
                {
                    Singleton<SubtitlesController>.GetSingleton().HideSuntitles();
                    tempClips[index].sprite.GetComponent<PackedSprite>().PlayAnim(0);
                    isPlayClip = false;
                    SkipWrame.SetActive(false);
                    UIMenu.SetActive(true);
                    if(tempForItem != null)
                    {
                        // The callback is copied and cleared before the call, so it runs only once
                        // and can set a new callback without that one being lost.
                        System.Action temp = tempForItem;
                        tempForItem = null;
                        temp();
                    }
                }
                else
                    if (tempRequastObject != null)
                    {
                        if (tempRequastObject.GetComponent<SimpleTalk>() != null)
                        {
                            tempClips[index].sprite.GetComponent<PackedSprite>().PlayAnim(0);
                            tempRequastObject.GetComponent<SimpleTalk>().Play();
                        }
                    }
                    else
                        if (tempClips.Length > index + 1)
                        {
                            tempClips[index].sprite.GetComponent<PackedSprite>().PlayAnim(0);
                            index++;
                            PlayClicp(tempClips, index, null);
                        }
                        else
                            isNextPlayClip = false;
            }
            else
            {
                // The talk animation is restarted whenever it stops, so it loops for as long as
                // the audio lasts.
                if (!tempClips[index].sprite.GetComponent<PackedSprite>().IsAnimating())
                {
                    tempClips[index].sprite.GetComponent<PackedSprite>().PlayAnim(tempClips[index].animName);
                }
                else
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// clipArray must be non-null and indexer must be a valid index; both are used without checks.
    /// </summary>
    public void PlayClicp(SimpleTalkClip.STClip[] clipArray, int indexer = 0, GameObject requestObject = null)
    {
        if (ASource.isPlaying)
        {
            ASource.Stop();
            if (tempClips != null)
            {
                // This resets the sprite of the clip that was cut off, using the old array and
                // index before they are replaced below.
                tempClips[index].sprite.GetComponent<PackedSprite>().PlayAnim(0);
            }
        }
        // A null request clears any earlier requesting object, so chained or fresh calls don't
        // fall back to an old hand-over.
        if (requestObject == null)
        {
            tempRequastObject = null;
        }
        tempClips = clipArray;
		tempClips[indexer].sprite.GetComponent<PackedSprite>().PauseAnim();
		isPlayClip = true;
		index = indexer;
		ASource.clip = tempClips[index].sound;
        // Subtitles are looked up by the sound asset's name.
        Singleton<SubtitlesController>.GetSingleton().GetSubtitles(tempClips[index].sound.name.ToString());
        gameObject.audio.Play();
		isNextPlayClip = clipArray[index].isPlayNextClip;
		if (requestObject != null)
        {
            tempRequastObject = requestObject;
        }
		SkipWrame.SetActive(true);
		UIMenu.SetActive(false);
	}

	public void StopPlayClip(){
		ASource.Stop();
	}
}
