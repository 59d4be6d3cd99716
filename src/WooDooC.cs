/*
 * Runs one location's dialogue flow around baba: gameInfo flags choose which clip set plays, and a
 * step that needs a follow-up hands the next method to the clip player's tempForItem. Animation
 * steps set a private flag; Update polls the matching sprite and, once it stops animating, clears
 * the flag and starts the next step. The coffee branch leads through a walk to two points, the
 * vizov animation, the TalkKri dialogue and an exit animation, ending with OpenWindow switching to
 * Zakoulok and showing the map.
 */
using UnityEngine;
using System.Collections;

public class WooDooC : MonoBehaviour 
{
	public SimpleTalkClip.STClip[] FirstTalk;
	public SimpleTalkClip.STClip[] NextTalk;
	public SimpleTalkClip.STClip[] GetVooDooBoock;
	public SimpleTalkClip.STClip[] NeMogutNayti;
	public SimpleTalkClip.STClip[] PrinesliKnigu;
	public SimpleTalkClip.STClip[] KofeNet;
	public SimpleTalkClip.STClip[] PrinesliKofe;
	public SimpleTalkClip.STClip[] kayfTalk;
	public SimpleTalkClip.STClip[] TalkKri;
	public SimpleTalkClip.STClip[] KrishnaUhselTalk;
	public SimpleTalkClip.STClip[] LastSpeech;
	public PackedSprite baba;
	public PackedSprite animVzhalaKnigu;
	public PackedSprite animKofe;
	public PathFollower petka;
	public PathFollower wich;
	public Transform pPoint;
	public Transform wPoint;
	public GameObject vizovKri;
	public PackedSprite vizov;
	public PackedSprite babaAstarl;
	public PackedSprite krishna;

	/// <summary>
	/// Each flag marks an animation this class started; Update resets it on the first frame the
	/// sprite stops, so each follow-up runs once.
	/// </summary>
	private bool isPlayAnimKniga = false;
	private bool isPlayAnimKofe = false;
	private bool isPlayAnimVizov = false;
	private bool isPlayAnimKriUhodit = false;


	void OnDestroy()
	{
		// Dropping these references before UnloadUnusedAssets means this component no longer holds
		// those clips and sprites in use; the WooDoo object is also passed to UnloadAsset.
		FirstTalk = null;
		NextTalk = null;
		GetVooDooBoock = null;
		NeMogutNayti = null;
		PrinesliKnigu = null;
		KofeNet = null;
		PrinesliKofe = null;
		kayfTalk = null;
		TalkKri = null;
		KrishnaUhselTalk = null;
		LastSpeech = null;
		baba = null;
		animVzhalaKnigu = null;
		animKofe = null;
		petka = null;
		wich = null;
		vizovKri = null;
		vizov = null;
		babaAstarl = null;
		krishna = null;
		Resources.UnloadAsset(GameObject.Find("WooDoo"));
		Resources.UnloadUnusedAssets();
	}
	
	void Start () 
	{
		// A first visit plays FirstTalk, clears FirstWooDoo and hands ShowMap to tempForItem;
		// later visits play NextTalk with VZakaulock only while PoluchilPoderjku is false,
		// otherwise no clip plays.
		if (Singleton<SaveGame>.GetSingleton().gameInfo["FirstWooDoo"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstWooDoo", "false");
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowMap;
		}
		else if (!Singleton<SaveGame>.GetSingleton().gameInfo["PoluchilPoderjku"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NextTalk);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = VZakaulock;
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		StartCoroutine(startBaseAnim());
	}

	void Update()
	{
		// The end of the book animation brings baba back and re-enables the Zvezda button that
		// AnimVzyalaKnigu disabled.
		if(isPlayAnimKniga && !animVzhalaKnigu.IsAnimating())
		{
			isPlayAnimKniga = false;
			baba.gameObject.SetActive(true);
			animVzhalaKnigu.gameObject.SetActive(false);
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		}
		// The end of the coffee animation plays kayfTalk and hands FallowToSeans, the walk to the
		// two points, to tempForItem.
		if(isPlayAnimKofe && !animKofe.IsAnimating())
		{
			isPlayAnimKofe = false;
			baba.gameObject.SetActive(true);
			animKofe.gameObject.SetActive(false);
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(kayfTalk);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = FallowToSeans;

		}
		if(isPlayAnimVizov && !vizov.IsAnimating())
		{
			krishna.gameObject.SetActive(true);
			babaAstarl.gameObject.SetActive(true);
			isPlayAnimVizov = false;
			vizov.gameObject.SetActive(false);
			TalkKriOnGadalka();
		}
		// babaAstarl is the sprite polled here, so KrihnaUshel waits for its animation 2 rather
		// than krishna's.
		if(isPlayAnimKriUhodit && !babaAstarl.IsAnimating())
		{
			isPlayAnimKriUhodit = false;
			KrihnaUshel();
		}
	}
	
	public void ShowMap()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Zakoulok");
		Singleton<UiZvezda>.GetSingleton().ShowMap(true);
	}

	public void VZakaulock()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Zakoulok");
	}
	
	IEnumerator startBaseAnim()
	{
		// Waits for two end-of-frame points, then plays animation 0 on baba only if it is not
		// already animating.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();		
		if(!baba.IsAnimating())
		{
			baba.PlayAnim(0);
		}
	}
	
	public void TalkWooDoo()
	{
		// Branches are tested in order, so a held VooDooBoock wins over every coffee state, and no
		// clip plays if none match. Trace: after TalkVzyalaKnigu, PrinesliKnigu is true and
		// GetVooDooBoock false, so the first three fail and, with GetCofe true and neither Cofe
		// nor OtdalKofe set, KofeNet plays; after PrinesliCofe, Cofe is false and OtdalKofe true,
		// so only the LastSpeech branch matches.
		if(!Singleton<SaveGame>.GetSingleton().gameInfo["GetVooDooBoock"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["PrinesliKnigu"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetVooDooBoock);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetVooDooBoock", "true");
		}
		else if (Singleton<SaveGame>.GetSingleton().gameInfo["GetVooDooBoock"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["VooDooBoock"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeMogutNayti);
		}
		else if (Singleton<SaveGame>.GetSingleton().gameInfo["VooDooBoock"].AsBool)
		{
			TalkVzyalaKnigu();			
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["GetCofe"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["Cofe"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["OtdalKofe"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KofeNet);
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["Cofe"].AsBool)
		{
			PrinesliCofe();
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["OtdalKofe"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(LastSpeech);
		}
	}

	public void TalkVzyalaKnigu()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PrinesliKnigu);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = AnimVzyalaKnigu;
		// These four writes clear the book flags and set GetCofe, moving later TalkWooDoo calls
		// past the book branches to the coffee ones.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("VooDooBoock", "false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetCofe", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PrinesliKnigu", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetVooDooBoock", "false");
	}

	public void AnimVzyalaKnigu()
	{
		baba.gameObject.SetActive(false);
		animVzhalaKnigu.gameObject.SetActive(true);
		animVzhalaKnigu.PlayAnim(0);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		isPlayAnimKniga = true;
	}

	public void PrinesliCofe()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PrinesliKofe);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = AnimCofe;
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Cofe", "false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("OtdalKofe", "true");
	}

	public void AnimCofe()
	{
		baba.gameObject.SetActive(false);
		animKofe.gameObject.SetActive(true);
		animKofe.PlayAnim(1);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		isPlayAnimKofe = true;
	}
	
	void FallowToSeans()
	{
		// Both walkers report to ChekPlant; each call checks both positions, so only the arrival
		// that finds the other already in place continues.
		petka.GoToPoint(pPoint.position);
		petka.Finish = ChekPlant;
		wich.GoToPoint(wPoint.position);
		wich.Finish = ChekPlant;
	}

	public void ChekPlant()
	{
		// Arrival is exact equality of x with the target points; y is not compared.
		if(petka.gameObject.transform.position.x == pPoint.position.x)
		{
			if(wich.gameObject.transform.position.x == wPoint.position.x)
			{
				ShowVizov();
			}
		}
	}
	
	void ShowVizov()
	{
		petka.gameObject.SetActive(false);
		wich.gameObject.SetActive(false);
		baba.gameObject.SetActive(false);
		vizovKri.SetActive(true);
		vizov.PlayAnim(4);
		isPlayAnimVizov = true;
	}

	void TalkKriOnGadalka()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(TalkKri);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlayAnimKriUhodit;
	}

	public void PlayAnimKriUhodit()
	{
		// Disables the Zvezda button, then starts animation 2 on both sprites along with krishna's
		// own audio.
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		krishna.PlayAnim(2);
		krishna.audio.Play();
		babaAstarl.PlayAnim(2);
		isPlayAnimKriUhodit = true;
	}

	public void KrihnaUshel()
	{
		// Undoes ShowVizov and the vizov swap: the three scene objects are hidden, baba and both
		// walkers return, and KrishnaUhselTalk plays with OpenWindow handed to tempForItem.
		krishna.gameObject.SetActive(false);
		babaAstarl.gameObject.SetActive(false);
		vizovKri.gameObject.SetActive(false);
		baba.gameObject.SetActive(true);
		petka.gameObject.SetActive(true);
		wich.gameObject.SetActive(true);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KrishnaUhselTalk);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = OpenWindow;
	}

	public void OpenWindow()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Zakoulok");
		Singleton<UiZvezda>.GetSingleton().ShowMap(true);
	}
}
