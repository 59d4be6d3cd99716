/*
 * Runs the farmstead scene. On load it picks one of three entries from saved flags. It then drives
 * the well sequence: using the stick on the sweep swaps the scenery and preloads a descent
 * animation, Petka walks to the well, the animation plays and the location changes to Dung00.
 * loadAnimSpusck fills tempAnim with the loaded prefab, and ShowAnimInKolodec replaces it with a
 * scene instance that WaitSpusck watches. Because of that, the load must finish before the descent
 * is shown. Later entries to the well skip the animation and change location directly.
 */
using UnityEngine;
using System.Collections;

public class HutorC : MonoBehaviour {
	public SimpleTalkClip.STClip[] firstSpeech;
	public Transform firstPosPetka;
	public Transform firstPosVich;
	public string keyFirstEvent;
	public GameObject juraval;
	public GameObject juravalSPalkoy;
	public GameObject kolodec;
	public GameObject kolodecIn;
	public string juravalKey;
	public string kolodecKey;
	public string palkaKey;
	public GameObject MoveToPointPetka;
	public string pathAnimSpusck;
	public GameObject tempAnim;
	// Use this for initialization
	void Awake () {
		// This is checked before the first-visit intro. With the stick flag false and the first
		// well visit still pending, the descent prefab is preloaded, and the loading screen is
		// left for loadAnimSpusck to hide when loading ends.
		if(!Singleton<SaveGame>.GetSingleton().gameInfo["gPalka"].AsBool && Singleton<SaveGame>.GetSingleton().gameInfo["Hutor_FirstInKolodec"].AsBool)
		{
			StartCoroutine(loadAnimSpusck());
			Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo[keyFirstEvent].AsBool)
		{		
			StartCoroutine(StartFirstHutor());
			Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);			
		}
		else
		{
			Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
			Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
		}
		// This is independent of the branch above: while juravalKey reads false, the sweep with
		// the stick is shown.
		if(!Singleton<SaveGame>.GetSingleton().gameInfo[juravalKey].AsBool)
		{
			juravalSPalkoy.SetActive(true);
		}
	}
	IEnumerator StartFirstHutor()
	{
		// Waits for the end of three frames before the intro speech and the placement of both
		// characters, so they run after Awake rather than during it.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeech);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyFirstEvent, "false");
		Singleton<CharacterMoveControler>.GetSingleton().petka.position = firstPosPetka.position;
		Singleton<CharacterMoveControler>.GetSingleton().vich.position = firstPosVich.position;
	}
	public void PalkaOnJuravl()
	{
		Debug.Log("Used Palka On Juravl");
		// false.ToString() stores the text "False" under each of the three keys.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(juravalKey, false.ToString());
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(kolodecKey, false.ToString());
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(palkaKey, false.ToString());
		juraval.SetActive(false);
		juravalSPalkoy.SetActive(true);
		kolodec.SetActive(false);
		kolodecIn.SetActive(true);
		// Starts the asynchronous load here, ahead of InKolodec, which later needs the prefab in
		// tempAnim.
		StartCoroutine(loadAnimSpusck());
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
	}
	public void InKolodec()
	{
		Debug.Log("Start to Kolodec");
		// On the first entry this clears the flag, locks the star button and walks Petka to the
		// well, with ShowAnimInKolodec running on arrival. Later entries restore the button and go
		// straight to Dung00.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Hutor_FirstInKolodec"].AsBool)
		{
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Hutor_FirstInKolodec", false.ToString());
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
			Singleton<CharacterMoveControler>.GetSingleton().petka.GetComponent<PathFollower>().GoToPoint(MoveToPointPetka.transform.position);
			Singleton<CharacterMoveControler>.GetSingleton().petka.GetComponent<PathFollower>().Finish = ShowAnimInKolodec;
		}
		else
		{
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
			Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung00");
		}		
	}
	public void ShowAnimInKolodec()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Debug.Log("show Anim");
		Singleton<CharacterMoveControler>.GetSingleton().petka.gameObject.SetActive(false);
		juravalSPalkoy.SetActive(false);
		// At this point tempAnim must already hold the prefab loaded by loadAnimSpusck. The field
		// is then overwritten with the scene instance, whose audio WaitSpusck polls.
		tempAnim = Instantiate(tempAnim) as GameObject;
		tempAnim.transform.parent = transform;
		StartCoroutine(WaitSpusck());
	}
	IEnumerator loadAnimSpusck()
	{
		ResourceRequest request1 = Resources.LoadAsync(pathAnimSpusck);
		yield return request1;
		// The as cast gives null if the path loads nothing or loads something that is not a
		// GameObject.
		tempAnim = request1.asset as GameObject;
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	IEnumerator WaitSpusck()
	{
		// Checks at each frame end; when the instance's sound stops, the star button is restored
		// and the location changes.
		while(tempAnim.audio.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung00");	
	}
}
