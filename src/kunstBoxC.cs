/*
 * Drives one location's telescope scenes and the book exchange with Mitek. Each visual step starts
 * an animation and sets a flag; Update polls that object's AudioSource and, when it stops playing,
 * runs the next step. A first visit chains FirstTalk, a walk to pointToTeleskop, petka's
 * animation, BuddaFirst and BuddaBase; GoToBaseTeleskop repeats the walk with BuddaBase only and
 * ends on the PosleTeleskopa dialogue. MitekTalk and MitekTakeBoock choose clips and the book
 * event from gameInfo flags.
 */
using UnityEngine;

public class kunstBoxC : MonoBehaviour {

	public SimpleTalkClip.STClip[] FirstTalk;

	public SimpleTalkClip.STClip[] BaseTalkMitek;

	public SimpleTalkClip.STClip[] PosleTeleskopa;

	public SimpleTalkClip.STClip[] PosmotrimTalkPetka;

	public SimpleTalkClip.STClip[] GetVoodoBoock;

	public SimpleTalkClip.STClip[] NeDadimShpric;

	public Transform pointToTeleskop;

	public PathFollower petka;

	public PackedSprite animPetka;

	public GameObject cosmos;

	public PackedSprite BuddaFirst;

	public PackedSprite BuddaBase;

	public TakeItemEvent voodooBoock;

	public GameObject marckBoock;

	/// <summary>
	/// The first three flags form the first-visit chain and the last two the repeat chain; each is
	/// cleared before its next step so it fires once.
	/// </summary>
	private bool isPlayAnimPetka = false;
	private bool isPlayAnimBuddaFirst = false;
	private bool isPlayAnimBuddaBase = false;
	private bool isPlayPetkaAnimBase = false;
	private bool isPlayBaseBudda = false;

	void OnDestroy()
	{
		FirstTalk = null;
		BaseTalkMitek = null;
		PosleTeleskopa = null;
		PosmotrimTalkPetka = null;
		GetVoodoBoock = null;
		NeDadimShpric = null;
		animPetka = null;
		cosmos = null;
		BuddaFirst = null;
		BuddaBase = null;
		marckBoock = null;
		Resources.UnloadAsset(GameObject.Find("KunstBox"));
		Resources.UnloadUnusedAssets();
	}

	// Use this for initialization
	void Start () 
	{
		// Only the first visit plays FirstTalk and hands PetkaFollowToTeleskop to the clip
		// player's tempForItem; FirstKunsKamera is then cleared so later visits skip it.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["FirstKunsKamera"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PetkaFollowToTeleskop;
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstKunsKamera", "false");
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}

	void Update()
	{
		// Each step ends when its object's audio.isPlaying turns false, not when IsAnimating does.
		if(isPlayAnimPetka && !animPetka.gameObject.audio.isPlaying)
		{
			isPlayAnimPetka = false;
			ShowKosmos();
		}
		if(isPlayAnimBuddaFirst && !BuddaFirst.gameObject.audio.isPlaying)
		{
			isPlayAnimBuddaFirst = false;
			ShowBuddaBase();
		}
		if(isPlayAnimBuddaBase && !BuddaBase.gameObject.audio.isPlaying)
		{
			isPlayAnimBuddaBase = false;
			BuddaBase.gameObject.SetActive(false);
			cosmos.SetActive(false);
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
			petka.gameObject.SetActive(true);
		}
		if(isPlayPetkaAnimBase && !animPetka.gameObject.audio.isPlaying)
		{
			isPlayPetkaAnimBase = false;
			ShowKosmosBase();
		}
		if(isPlayBaseBudda && !BuddaBase.gameObject.audio.isPlaying)
		{
			isPlayBaseBudda = false;
			PetkaTalkToVich();
		}
	}

	public void PetkaFollowToTeleskop()
	{
		petka.GoToPoint(pointToTeleskop.position);
		petka.Finish = AnimPetka;
		// The Zvezda button stays off until the chain ends, in Update on the first visit or in
		// PetkaTalkToVich on a repeat.
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
	}

	public void AnimPetka()
	{
		animPetka.gameObject.SetActive(true);
		animPetka.PlayAnim(2);
		animPetka.gameObject.audio.Play();
		petka.gameObject.SetActive(false);
		isPlayAnimPetka = true;
	}

	void ShowKosmos()
	{
		animPetka.gameObject.SetActive(false);
		cosmos.SetActive(true);
		BuddaFirst.gameObject.SetActive(true);
		BuddaFirst.PlayAnim(0);
		isPlayAnimBuddaFirst = true;
	}
	void ShowBuddaBase()
	{
		BuddaFirst.gameObject.SetActive(false);
		BuddaBase.gameObject.SetActive(true);
		BuddaBase.PlayAnim(1);
		isPlayAnimBuddaBase = true;
	}
	public void GoToBaseTeleskop()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PosmotrimTalkPetka);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PetkaFollowBase;
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
	}

	public void PetkaFollowBase()
	{
		petka.GoToPoint(pointToTeleskop.position);
		petka.Finish = PlayAnimPetkaBase;
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
	}
	public void PlayAnimPetkaBase()
	{
		animPetka.gameObject.SetActive(true);
		animPetka.PlayAnim(2);
		animPetka.gameObject.audio.Play();
		petka.gameObject.SetActive(false);
		isPlayPetkaAnimBase = true;
	}
	void ShowKosmosBase()
	{
		animPetka.gameObject.SetActive(false);
		cosmos.SetActive(true);
		// BuddaFirst is hidden explicitly because the repeat skips its stage and goes straight to
		// BuddaBase animation 1.
		BuddaFirst.gameObject.SetActive(false);
		BuddaBase.gameObject.SetActive(true);
		BuddaBase.PlayAnim(1);
		isPlayBaseBudda = true;
	}


	void PetkaTalkToVich()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PosleTeleskopa);
		petka.gameObject.SetActive(true);
		BuddaBase.gameObject.SetActive(false);
		cosmos.SetActive(false);
	}

	public void MitekTalk()
	{
		// The book request plays only while GetVooDooBoock is set and PlantMarkBoock is not, and
		// it also sets GetBoockMitek; otherwise BaseTalkMitek plays.
		if (Singleton<SaveGame>.GetSingleton().gameInfo["GetVooDooBoock"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["PlantMarkBoock"].AsBool)
		{
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetBoockMitek", "true");
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetVoodoBoock);
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseTalkMitek);
		}
	}
	public void MitekTakeBoock()
	{
		// With UsedBoock set, the book event starts and ShowMarckBooock becomes its ActionEnd;
		// without it NeDadimShpric plays instead.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["UsedBoock"].AsBool)
		{
			voodooBoock.StartEvent();
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("gVooDooBoock", "false");
			voodooBoock.ActionEnd = ShowMarckBooock;
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeDadimShpric);
		}
	}

	public void ShowMarckBooock()
	{
		// Setting PlantMarkBoock stops MitekTalk from offering the book request again.
		marckBoock.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PlantMarkBoock", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetBoockMitek", "false");
	}
}
