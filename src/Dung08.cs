/*
 * Plays the first-visit speech once, marking First_Dung08 false afterwards, and hides the loading
 * screen.
 */
using UnityEngine;

public class Dung08 : MonoBehaviour {

	public SimpleTalkClip.STClip[] firstTalk;

	void Start () {

		if(Singleton<SaveGame>.GetSingleton().gameInfo["First_Dung08"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstTalk,0,null);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("First_Dung08","false");
		}

		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	

}
