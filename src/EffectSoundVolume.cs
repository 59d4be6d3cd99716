/*
 * Applies the options' effect volume to this object's AudioSource two frame ends after Start;
 * SetVolume can be called again later.
 */
using UnityEngine;
using System.Collections;

public class EffectSoundVolume : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		StartCoroutine(GetSound());
	}

	private IEnumerator GetSound () 
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Objects without an AudioSource are skipped here; SetVolume itself has no such check.
		if (gameObject.GetComponent<AudioSource>()!=null) 
		{
			SetVolume();
		}
	}
	
	public void SetVolume () 
	{
		gameObject.audio.volume = Singleton<OptionController>.GetSingleton().efectVolume;
	}
}
