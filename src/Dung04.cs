/*
 * Plays the dungeon's opening talk when the save flag First_Dung04 is true, records false for it,
 * then always hides the loading screen.
 */
using UnityEngine;

public class Dung04 : MonoBehaviour {

	public SimpleTalkClip.STClip[] firstTalk;

	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["First_Dung04"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstTalk, 0, null);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("First_Dung04", "false");
		}
        Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}

}
