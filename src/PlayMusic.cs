/*
 * Starts this scene's clip on MusicController, or stops music when clip is empty; destruction
 * unloads unused assets.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {

	public AudioClip clip;

	void OnDestroy()
	{
		clip = null;
		Resources.UnloadUnusedAssets();
	}

	void Start () 
	{
		if(clip != null)
		{
			Singleton<MusicController>.GetSingleton().PlayMusic(clip);
		}
		else
		{
			Singleton<MusicController>.GetSingleton().StopMusic();
		}
	}

}
