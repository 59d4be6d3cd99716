/*
 * Keeps talk, music and effect volumes and a subtitle flag in one PlayerPrefs string, mirrored
 * onto sliders, a toggle and the audio sources. Awake loads the string and pushes it to the
 * controls; control changes read the sliders back, then save and apply the values, including to
 * every EffectSoundVolume in the scene.
 */
using UnityEngine;

using UnityEngine.UI;

public class OptionController : Singleton<OptionController> 
{
	//REZHIM MENU
	public float talkVolume;
	public float musicVolume;
	public float efectVolume;
	public bool isSubt;
	public Toggle checkSubtitles;
	//KOL-VO GROMKASTI
	public Slider talk;
	public Slider music;
	public Slider efect;

	void Awake()
	{
		GetSettingUser();
	}

	public void SetValues()
	{
		talk.value = talkVolume;
		music.value = musicVolume;
		efect.value = efectVolume;
		checkSubtitles.isOn = isSubt;

		// Each player is null-checked before use; the effect volume only reaches its slider here.
		if (Singleton<AudioClipPlayer>.GetSingleton() != null)
			Singleton<AudioClipPlayer>.GetSingleton().audio.volume = talkVolume;
		if (Singleton<MusicController>.GetSingleton() != null)
			Singleton<MusicController>.GetSingleton().audio.volume = musicVolume;
	}


	public void CheangedValue()
	{
		talkVolume = talk.value;
		musicVolume = music.value;
		efectVolume = efect.value;
		SetSettingUser();
	}

	public void GetSettingUser()
	{
		// A first run seeds all volumes at 1 with subtitles on, so the split below finds four
		// fields.
		if(!PlayerPrefs.HasKey("PlAYER_SATTING"))
		{
			PlayerPrefs.SetString("PlAYER_SATTING", "1-1-1-1");
		}

		string temp = PlayerPrefs.GetString("PlAYER_SATTING");
		string[] vitrTemp = temp.Split(new char[]{'-'});
		talkVolume = float.Parse(vitrTemp[0]);
		musicVolume = float.Parse(vitrTemp[1]);
		efectVolume = float.Parse(vitrTemp[2]);
		// The flag is saved as 1 or 0, so the 0.1 threshold turns "1" into true and "0" into
		// false.
		if(float.Parse(vitrTemp[3])>0.1f)
		{
			isSubt = true;
		}
		else
		{
			isSubt = false;
		}
		SetValues();
	}

	void SetSettingUser()
	{
		if(!PlayerPrefs.HasKey("PlAYER_SATTING"))
		{
			PlayerPrefs.SetString("PlAYER_SATTING", "1-1-1-1");
		}
		string temp; 
		if(isSubt)
		{
			temp ="1";
		}
		else
		{
			temp = "0";
		}
		// Fields are dash-joined in the order GetSettingUser reads them, e.g. volumes 1, 0, 1 with
		// subtitles off save as "1-0-1-0".
		PlayerPrefs.SetString("PlAYER_SATTING", talkVolume + "-" + musicVolume + "-" + efectVolume + "-" + temp);
		Debug.Log(" Save Setting" + talkVolume + "-" + musicVolume + "-" + efectVolume + "-" + temp);
		Singleton<AudioClipPlayer>.GetSingleton().audio.volume = talkVolume;
		Singleton<MusicController>.GetSingleton().audio.volume = musicVolume;
		EffectSoundVolume[] effect = FindObjectsOfType<EffectSoundVolume>();
		foreach (EffectSoundVolume v in effect) 
		{
			v.SetVolume();
		}
	}
	
	public void ActivatedSubtitles(Toggle temp)
	{
		isSubt = temp.isOn;
		CheangedValue();
	}

	public void StartNewGame()
	{
		// Resets SaveGame via Intelis, sets Intro_show to false and stores Hutor and
		// StartLoadLevel on SaveGame before the Intro level loads.
		Singleton<SaveGame>.GetSingleton().Intelis();

		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Intro_show", "false");

		Singleton<SaveGame>.GetSingleton().needLoadLevelName = "Hutor";//load animation
		Singleton<SaveGame>.GetSingleton().LoadLevelEvent = Singleton<SaveGame>.GetSingleton().StartLoadLevel;//load animation
		Application.LoadLevel("Intro");
	}
}
