/*
 * Keeps a subtitle table parsed from a Resources JSON text asset and shows the line for a given
 * audio clip name when subtitles are enabled in options. The object survives scene loads, so a
 * table loaded by Intelis stays in effect for later scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SubtitlesController : Singleton<SubtitlesController> {

	public Text subtitlesText;
	public GameObject subtitlesObject;
	public JSONNode gameInfo;


	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void Intelis (string subi)
	{
		TextAsset asset = Resources.Load(subi) as TextAsset;
		gameInfo = JSON.Parse(asset.text);
	}

	public void GetSubtitles (string nameAudio) 
	{
		// Values of two characters or fewer are not shown, and any subtitle already visible stays
		// up.
		if (Singleton<OptionController>.GetSingleton().isSubt && gameInfo[nameAudio].Value.Length > 2) 
		{
			subtitlesObject.SetActive(true);
			subtitlesText.text = gameInfo[nameAudio].Value;
		}
	}
	public void HideSuntitles () 
	{
		subtitlesObject.SetActive(false);
	}
}
