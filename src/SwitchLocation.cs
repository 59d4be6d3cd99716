/*
 * Singleton that starts the save game and swaps the current location object for a prefab loaded by
 * name, behind the loading screen.
 */
using UnityEngine;
using System.Collections;

public class SwitchLocation : Singleton<SwitchLocation> {

	// Use this for initialization
	void Start () {
		Singleton<SaveGame>.GetSingleton().StartGame();
	}

	public void SwitchLoc(string nameLoc, GameObject tempGo){
		StartCoroutine(StartSwitchLocation(nameLoc, tempGo));
	}

	IEnumerator StartSwitchLocation(string nameLoc, GameObject lastLocation){
		if(lastLocation != null){
			Debug.Log(nameLoc + "  " + lastLocation.name);
			// Unity gives instantiated objects a "(Clone)" suffix, so for "Shop(Clone)", which
			// ends in ")", dropping the last 7 characters saves "Shop".
			if(lastLocation.name.Substring(lastLocation.name.Length-1) == ")"){
				Singleton<SaveGame>.GetSingleton().SetLocation(lastLocation.name.Substring(0,lastLocation.name.Length-7));
			}else{
				Singleton<SaveGame>.GetSingleton().SetLocation(lastLocation.name);
			}
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(lastLocation != null){
			lastLocation.SetActive(false);
		}
		if(lastLocation != null){
			Destroy(lastLocation);
		}
		// Destroy completes later in the frame, and after that Unity's overloaded comparison
		// reports the object as null. This loop therefore waits until the old location is gone
		// before assets are unloaded.
		while(lastLocation != null){
			yield return new WaitForEndOfFrame();
		}
		Resources.UnloadUnusedAssets();
		// The Resources folder is chosen by the loaded scene: Gadukino, or BB for BrightonBeach.
		if(Application.loadedLevelName == "Gadukino"){
			lastLocation = Instantiate(Resources.Load("Gadukino/" + nameLoc)) as GameObject;
		}else if(Application.loadedLevelName == "BrightonBeach"){
			lastLocation = Instantiate(Resources.Load("BB/" + nameLoc)) as GameObject;
		}
		yield return new WaitForSeconds(0.2f);
		lastLocation.gameObject.SetActive(true);
		Resources.UnloadUnusedAssets();
	}
}
