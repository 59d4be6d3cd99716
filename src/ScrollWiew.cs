/*
 * Manages the inventory list and item use. RefreshInventar moves the active children of list to
 * successive positionList slots after three frame ends. UseItem branches on UiZvezda's state: in
 * Use state, items other than the three special ones get the next filler line from fakeSpech, with
 * SkipFrame shown until the clip stops; in Hand state the item goes to UiZvezda. The Used methods
 * swap scene objects, play a talk clip through AudioClipPlayer, write the changed flags into
 * SaveGame's gameInfo and refresh the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollWiew : Singleton<ScrollWiew> {

	public SimpleTalkClip.STClip[] BankaTalk;
	public SimpleTalkClip.STClip[] ZochkiTalk;
	public SimpleTalkClip.STClip[] KnigaUse;

	public Vector3[] positionList;
	public GameObject list;
	private int index;

	public AudioClip [] fakeSpech;
	private int indexFakeSpech;

	public GameObject SkipFrame;
	private bool isPlaySpeech;
	private AudioSource speechPlayer;


	public GameObject ButilkaSetiketkoy;
	public GameObject Etiketka;
	public GameObject butilka;
	public GameObject ZOchki;
	public GameObject Sochki;
	public GameObject Shpric;


	void Start () {
		speechPlayer = gameObject.GetComponent<AudioSource>();
	}
	

	void Update () {

		// Ends the filler line once its clip stops on its own.
		if (isPlaySpeech && !speechPlayer.isPlaying) 
		{
			StopSpeech();
		}


	}


	//сюда необходимо верстку из Каждого элемента
	public void RefreshInventar () 
	{
		StartCoroutine(RefreshList());
	}

	private IEnumerator RefreshList () 
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		index = 0; 
		// Inactive children take no slot: with A active, B inactive, C active, A gets
		// positionList[0] and C gets positionList[1]; positionList needs an entry for every active
		// child.
		foreach (Transform item in list.transform)
		{
		    if (item.gameObject.activeSelf) 
			{
				item.GetComponent<Image>().rectTransform.localPosition = positionList[index];
				index++;
			}
		}
	}




	public void UseItem (InvItems.IdItem item) 
	{
		if (Singleton<UiZvezda>.GetSingleton().stateUI == ZvezdaState.Use) 
		{
			// These three items have their own Used handlers, so they get no filler line.
			if ((item != InvItems.IdItem.ButilkaSetiketkoy)  &&
			    (item != InvItems.IdItem.ZOchki)             &&
			    (item != InvItems.IdItem.Book))
			{
				FakeUseItem();
			}
		}
		if (Singleton<UiZvezda>.GetSingleton().stateUI == ZvezdaState.Hand) 
		{
			UseHandItem(item);
		}
	}

	public void FakeUseItem ()  // в этом методе - верстка аудио фразы болтовни.
	{
		// Cycles through the clips: with three clips it plays 0, 1, 2, then resets to 0 and
		// recurses once to play clip 0. Requires a non-empty fakeSpech.
		if (indexFakeSpech != fakeSpech.Length) 
		{
			// Stopping first lets a new use interrupt the current line.
			speechPlayer.Stop();
			speechPlayer.clip = fakeSpech[indexFakeSpech];
			speechPlayer.Play();
			isPlaySpeech = true;
			SkipFrame.SetActive(true);
			indexFakeSpech ++;
		} 
		else 
		{
			indexFakeSpech = 0;
			FakeUseItem();
		}
	}
	public void StopSpeech () 
	{
		gameObject.GetComponent<AudioSource>().Stop();
		SkipFrame.SetActive(false);
		isPlaySpeech= false;
	}





	private void UseHandItem (InvItems.IdItem id) 
	{
		Singleton<UiZvezda>.GetSingleton().SetImageGetItem(id);
	}


	public void UsedBankaSEtiketkoy () 
	{
		ButilkaSetiketkoy.SetActive(false);
		Etiketka.SetActive(true);
		butilka.SetActive(true);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BankaTalk, 0);
		// Flags are stored as "true"/"false" strings, which readers such as CompareShow take back
		// with AsBool.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("ButilkaSEtiketkoy","false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Butilka","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Etiketka","true");
		RefreshInventar();
	}
	public void UsedZochki () 
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(ZochkiTalk, 0);
		ZOchki.SetActive(false);
		Sochki.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Ochki","false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("COchki","true");
		RefreshInventar();
	}
	public void UsedBoock () 
	{
		Debug.Log("UsedBoock");
		// The UsedBoock flag makes this fire once per save, and only in Use state.
		if ((Singleton<SaveGame>.GetSingleton().gameInfo["UsedBoock"].AsBool == false) && 
		    (Singleton<UiZvezda>.GetSingleton().stateUI == ZvezdaState.Use)) 
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KnigaUse, 0);
			Shpric.SetActive(true);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Shpric","true");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("UsedBoock","true");
			RefreshInventar();
		}
	}
}
