/*
 * A different clip stops and replaces the current music; the same clip only resumes if it is not
 * playing.
 */
using UnityEngine;

public class MusicController : Singleton<MusicController> 
{

	public void PlayMusic(AudioClip music)
	{
		if(music != audio.clip)
		{
			audio.Stop();
			audio.clip = music;
			audio.Play();
			Debug.Log("ChangeMusic");
		}
		else if(!audio.isPlaying)
		{
			audio.Play();
		}
	}

	public void StopMusic()
	{
		audio.Stop();
	}
}
