/*
 * Sets up the scene from saved flags. A first visit plays an intro speech and places both
 * characters, and a set dynamite key switches on an event and silences the pre-dynamite
 * character's talk. Every frame the gDynamit flag picks which of two character objects is shown.
 */
using UnityEngine;

public class FurmHouseC : MonoBehaviour {
	public SimpleTalkClip.STClip[] firstSpeech;
	public Transform firstPosPetka;
	public Transform firstPosVich;
	public string keyFirstEvent;
	public string keyDinamitEvent;
	public GameObject furmanDlyaDinamita;
	public GameObject furmanovPosleDinamita;
	public TakeItemEvent dynamit;
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyFirstEvent].AsBool)
		{
		
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeech);
			// The key is stored as "false" right after the speech starts, so a later read of it
			// here takes the other path.
			Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyFirstEvent, "false");
			Singleton<CharacterMoveControler>.GetSingleton().petka.position = firstPosPetka.position;
			Singleton<CharacterMoveControler>.GetSingleton().vich.position = firstPosVich.position;
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyDinamitEvent].AsBool)
		{
			// The UniversalEvent is switched on and SimpleTalk gets an empty clip array, which
			// leaves this object with nothing to say.
			furmanDlyaDinamita.GetComponent<UniversalEvent>().isDisable = false;
			furmanDlyaDinamita.GetComponent<SimpleTalk>().talk = new SimpleTalkClip.STClip[0];
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	public void GettingDynamit()
	{
		dynamit.StartEvent();
		// Starts the item event first, then clears the key that Start checks on later loads.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyDinamitEvent, "false");
	}
	// Update is called once per frame
	void Update () {
		// This is checked each frame, so a change to gDynamit shows on the next frame without a
		// reload.
		if(!Singleton<SaveGame>.GetSingleton().gameInfo["gDynamit"].AsBool)
		{
			furmanDlyaDinamita.SetActive(false);
            furmanovPosleDinamita.SetActive(true);
		}
		else
		{
			furmanDlyaDinamita.SetActive(true);
			furmanovPosleDinamita.SetActive(false);
		}
	}
}
