/*
 * Handles the exchange with the bomj objects: TalkBomj steps through gameInfo flags to pick a
 * clip, and ObmenViski walks petka to pPoint, plays the Obmen dialogue and hands AnimObmen to the
 * clip player's tempForItem. AnimObmen records the trade, hides petka and bomjOld and plays
 * obmenAnim; Update waits for it to stop, then shows petka and bomjNew.
 */
using UnityEngine;
public class ZakoulokC : MonoBehaviour {

	public SimpleTalkClip.STClip[] FirstTalkBomj;
	public SimpleTalkClip.STClip[] GetQuestTalkBomj;
	public SimpleTalkClip.STClip[] Sushnyak;
	public SimpleTalkClip.STClip[] Obmen;
	public SimpleTalkClip.STClip[] Uhodite;
	public PackedSprite obmenAnim;
	public PathFollower petka;
	public GameObject bomjOld;
	public GameObject bomjNew;
	public Transform pPoint;

	private bool isObmenAnim = false;

	void OnDestroy()
	{
		FirstTalkBomj = null;
		GetQuestTalkBomj = null;
		Sushnyak = null;
		Obmen = null;
		Uhodite = null;
		obmenAnim = null;
		petka = null;
		bomjOld = null;
		bomjNew = null;
		Resources.UnloadAsset(GameObject.Find("Zakoulok"));
		Resources.UnloadUnusedAssets();
	}
	
	void Start () 
	{
		// BomjOtdalKamen picks which bomj object is shown, so a revisit after the trade starts
		// with bomjNew.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["BomjOtdalKamen"].AsBool)
		{
			bomjOld.SetActive(false);
			bomjNew.SetActive(true);
		}
		else
		{
			bomjOld.SetActive(true);
			bomjNew.SetActive(false);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	void Update()
	{
		// Completes AnimObmen's swap: bomjNew appears only once the exchange animation stops, and
		// the Zvezda button returns.
		if(isObmenAnim && !obmenAnim.IsAnimating())
		{
			isObmenAnim = false;
			obmenAnim.gameObject.SetActive(false);
			petka.gameObject.SetActive(true);
			bomjNew.SetActive(true);
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		}
	}

	public void TalkBomj()
	{
		// Trace: with FirstSpeechBomj true, the first talk plays and QuestBomjActivetedTalk is
		// set; the next call plays GetQuestTalkBomj, clears it and sets NeedViskiForBomj; after
		// that, Uhodite plays if BomjOtdalKamen is set, otherwise Sushnyak.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["FirstSpeechBomj"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalkBomj);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstSpeechBomj", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("QuestBomjActivetedTalk", "true");
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["QuestBomjActivetedTalk"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetQuestTalkBomj);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("QuestBomjActivetedTalk", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedViskiForBomj", "true");
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["BomjOtdalKamen"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Uhodite);
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Sushnyak);
		}
	}

	public void ObmenViski()
	{
		petka.GoToPoint(pPoint.position);
		petka.Finish = TalkBomjObmen;
	}

	public void TalkBomjObmen()
	{
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Obmen);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = AnimObmen;
	}

	public void AnimObmen()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		// The flags are written before the animation starts, so gameInfo already reflects the
		// trade while obmenAnim plays.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("BomjOtdalKamen", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Rubin", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Viski", "false");
		petka.gameObject.SetActive(false);
		bomjOld.SetActive(false);
		obmenAnim.gameObject.SetActive(true);
		obmenAnim.PlayAnim(0);
		isObmenAnim = true;
	}
}
