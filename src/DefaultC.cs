/*
 * Hides the loading screen and, if the SendCharacterPosition singleton exists, places the
 * characters.
 */
using UnityEngine;

public class DefaultC : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		if(Singleton<SendCharacterPosition>.GetSingleton() != null)
		{
			Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
		}
	}
	
}
