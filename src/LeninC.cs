/*
 * On the first visit, hides both characters, loads and plays a cutscene prefab from Resources, and
 * restores the characters when its sound stops. Later visits just place the characters. A separate
 * chain walks Petka to a hole, plays his line and queues a move to the Banya location.
 */
using UnityEngine;
using System.Collections;

public class LeninC : MonoBehaviour {
	public Transform gangPosPetka;
	public Transform gangtPosVich;
	public string keyFirstEvent;
	public string GangBangPatchPrefab;
	public Transform pointToDirka;
	public  SimpleTalkClip.STClip[] petkaTalk;
	public PathFollower petkaWalk;
	
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyFirstEvent].AsBool)
		{
			StartCoroutine(ShowGangBang());
		}
		else
		{
			Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
			Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
		}
	}
	IEnumerator ShowGangBang()
	{
		// The first-visit key is cleared before the load starts, so it is already written even if
		// the cutscene is left before it ends.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyFirstEvent, "false");
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		// The characters are placed first and hidden during the cutscene, and the loading screen
		// stays up until the prefab has been instantiated.
		Singleton<CharacterMoveControler>.GetSingleton().petka.position = gangPosPetka.position;
		Singleton<CharacterMoveControler>.GetSingleton().vich.position = gangtPosVich.position;
		Singleton<CharacterMoveControler>.GetSingleton().petka.gameObject.SetActive(false);
		Singleton<CharacterMoveControler>.GetSingleton().vich.gameObject.SetActive(false);
		ResourceRequest request1 = Resources.LoadAsync(GangBangPatchPrefab);
		yield return request1;
		GameObject GangBangAnim = Instantiate(request1.asset) as GameObject;
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		GangBangAnim.transform.parent = transform;
		// Polls the instance's AudioSource at each frame end; the characters and the star button
		// return only after it stops.
		while(GangBangAnim.audio.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		Singleton<CharacterMoveControler>.GetSingleton().petka.gameObject.SetActive(true);
		Singleton<CharacterMoveControler>.GetSingleton().vich.gameObject.SetActive(true);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
	}
	public void EyesDirka()
	{
		petkaWalk.GoToPoint(pointToDirka.position);
		// PetkaTalkDirka runs on arrival and queues ShowBanya through tempForItem.
		petkaWalk.Finish = PetkaTalkDirka;
	}
	public void PetkaTalkDirka()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(petkaTalk);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowBanya;
	}
	public void ShowBanya()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Banya");
	}
}
