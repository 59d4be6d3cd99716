/*
 * Runs the Anka scene from gameInfo flags. Start localizes three Text labels by ImLoc.Lang and
 * shows Anka or ankaBesChulka depending on OtdalaChulock. TalkAnka chooses a clip by flag order,
 * and choices opened by ShowDialog lead to further clips. Timed steps set a bool that Update polls
 * until a PackedSprite stops, then runs the follow-up: the chulock handover through Ladno and
 * SnimaetChulock, and the listek chain from PetkaGoToListek through PetkaAnimNaklon to
 * ListekUpalAnim.
 */
using static SimpleTalkClip;
using UnityEngine;
using UnityEngine.UI;

public class SecretarC : MonoBehaviour {
	public STClip[] FirstTalk;
	public STClip[] BaseTalkAnka;
	public STClip[] AnkaNujenChulock;
	public STClip[] LadnoTalk;
	public STClip[] BezChulkaBaseTalk;
	public STClip[] NeddGitara;
	public STClip[] NetGitari;
	public STClip[] DerjiGitaru;
	public STClip[] BaseKoncert;
	public STClip[] ListekUpal;
	public STClip[] SpasiboPetka;
	public STClip[] OgroblenieSamalet;
	public STClip[] Komisiya;
	

	public GameObject Anka;
	public GameObject ankaBesChulka;
	public GameObject dialog;

	public Text LadnoTx;
	public Text SamoletTx;
	public Text InspekciyaTx;

	public GameObject chulock;

	bool isPlayAnimAnka;
	bool isPlayAnimPetkaN;
	bool isPlayAnimListek;
	
	// Use this for initialization
	void Start () {
		// Any language other than RU gets the English labels.
		if (ImLoc.Lang == "RU")
		{
			LadnoTx.text = "Ладно...";
			SamoletTx.text = "Мы с Василь Иванычем хотим захватить самолет и ...";
			InspekciyaTx.text = "Мы с Петькой входим в состав комиссии ...";
		}
		else
		{
			LadnoTx.text = "Very well...";
			SamoletTx.text = "We want to catch a plane and ...";
			InspekciyaTx.text = "Pete and I work in the quality control department ...";
		}
		
		// Exactly one of the two Anka objects is active.
		if (Singleton<SaveGame>.GetSingleton().gameInfo["OtdalaChulock"].AsBool)
		{
			Anka.SetActive(false);
			ankaBesChulka.SetActive(true);
		}
		else
		{
			Anka.SetActive(true);
			ankaBesChulka.SetActive(false);
		}
		
		if (Singleton<SaveGame>.GetSingleton().gameInfo["FirstSecretar"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstSecretar", "false");
		}
		
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	// Update is called once per frame
	void Update () {

		// When Anka clip 2 is done, she goes back to clip 0 and chulock is shown. gChulock and
		// OtdalaChulock are recorded, so TalkAnka no longer takes its first branch.
		if (isPlayAnimAnka)
		{
			if (!ankaBesChulka.GetComponent<PackedSprite>().IsAnimating())
			{
				isPlayAnimAnka = false;
				ankaBesChulka.GetComponent<PackedSprite>().PlayAnim(0);
				Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
				chulock.SetActive(true);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("gChulock","true");
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("OtdalaChulock","true");
			}
		}

		// When the bend clip is done, petka returns and ListekUpalAnim clip 1 starts;
		// isPlayAnimListek hands over to the next check.
		if (isPlayAnimPetkaN)
		{
			if (!PetkaNagibAnim.IsAnimating())
			{
				isPlayAnimPetkaN = false;
				petka.gameObject.SetActive(true);
				PetkaNagibAnim.gameObject.SetActive(false);
				ListekUpalAnim.gameObject.SetActive(true);
				ListekUpalAnim.PlayAnim(1);
				isPlayAnimListek = true;
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(SpasiboPetka);
			}
		}

		if (isPlayAnimListek)
		{
			// The last step shows listek and re-enables the Zvezda button.
			if (!ListekUpalAnim.IsAnimating())
			{
				isPlayAnimListek = false;
				ListekUpalAnim.gameObject.SetActive(false);
				listek.SetActive(true);
				Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
			}
		}
	}

	/// <summary>
	/// The first match wins. Example: with FurmanovDelaemKoncert and NeedGitara true and both
	/// Gitara and AnkaGotova false, the call falls through to NetGitari. Once Gitara is set,
	/// DerjiGitaru clears it and sets AnkaGotova, so later calls play BaseKoncert.
	/// </summary>
	public void TalkAnka()
	{
		if (Singleton<SaveGame>.GetSingleton().gameInfo["GetChulock"].AsBool &&
		    !Singleton<SaveGame>.GetSingleton().gameInfo["OtdalaChulock"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(AnkaNujenChulock);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowDialog;
		} else if (Singleton<SaveGame>.GetSingleton().gameInfo["OtdalaChulock"].AsBool &&
		           !Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BezChulkaBaseTalk);
			Debug.Log("1111");
		} else if (!Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseTalkAnka);
		} else if (Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool &&
		           !Singleton<SaveGame>.GetSingleton().gameInfo["NeedGitara"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeddGitara);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedGitara", "true");
		}
		else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedGitara"].AsBool &&
		         Singleton<SaveGame>.GetSingleton().gameInfo["Gitara"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(DerjiGitaru);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Gitara", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("AnkaGotova", "true");
		} else if (Singleton<SaveGame>.GetSingleton().gameInfo["AnkaGotova"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseKoncert);
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NetGitari);
		}
	}

	/// <summary>
	/// ShowDialog is the tempForItem target after AnkaNujenChulock, OgroblenieSamalet and Komisiya,
	/// so those talk methods return to the dialog, while Ladno leads to SnimaetChulock.
	/// </summary>
	public void ShowDialog()
	{
		dialog.SetActive(true);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
	}

	public void Ladno()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(LadnoTalk);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = SnimaetChulock;
	}

	public void SnimaetChulock()
	{
		// The Zvezda button stays off until Update sees clip 2 finish.
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Anka.SetActive(false);
		ankaBesChulka.SetActive(true);
		ankaBesChulka.GetComponent<PackedSprite>().PlayAnim(2);
		isPlayAnimAnka = true;
	}


	public PackedSprite PetkaNagibAnim;
	public PackedSprite ListekUpalAnim;

	public PathFollower petka;
	public GameObject listek;
	public Transform pointListek;

	public void PetkaGoToListek()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(ListekUpal);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PetkaFollowListek;
	}

	public void PetkaFollowListek()
	{
		// PetkaAnimNaklon is assigned as Finish after the walk to pointListek starts.
		petka.GoToPoint(pointListek.position);
		petka.Finish = PetkaAnimNaklon;
	}

	public void PetkaAnimNaklon()
	{
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		// petka and listek are hidden while PetkaNagibAnim plays; Update restores petka and later
		// shows listek.
		petka.gameObject.SetActive(false);
		listek.SetActive(false);
		PetkaNagibAnim.gameObject.SetActive(true);
		PetkaNagibAnim.PlayAnim(0);
		isPlayAnimPetkaN = true;
	}

	public void SamoletTalk()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(OgroblenieSamalet);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowDialog;
	}

	public void KomisiyaTalk()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Komisiya);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowDialog;
	}
}
