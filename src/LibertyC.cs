/*
 * Plays the closing scene. With LastSpeechLiberty set, it swaps the characters for alternates,
 * plays the last talk and queues the end screen. The end screen stays up for four seconds before
 * the application quits.
 */
using UnityEngine;
using System.Collections;

public class LibertyC : MonoBehaviour {
	public SimpleTalkClip.STClip[] LastTalk;
	public GameObject endScreen;
	public GameObject petka;
	public GameObject vich;
	public GameObject gPetka;
	public GameObject gVich;
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["LastSpeechLiberty"].AsBool)
		{
			petka.SetActive(false);
			vich.SetActive(false);
			gPetka.SetActive(true);
			gVich.SetActive(true);
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(LastTalk);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = Startend;
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	public void Startend()
	{
		StartCoroutine(ShowEndScreen());
	}
	IEnumerator ShowEndScreen()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		endScreen.SetActive(true);
		yield return new WaitForSeconds(4);
		// In the Unity Editor this call has no effect, so the end screen simply stays up there.
		Application.Quit();
	}
}
