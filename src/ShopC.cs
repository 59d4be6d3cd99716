/*
 * Runs the shop scene from flags in the SaveGame singleton's gameInfo: Start plays first-visit
 * dialogue, shows or hides cofe from gCofe, and starts a one-time robbery chain when
 * PoluchilKuzmichChulok is set and Ograbili is not. The chain and the item hand-overs are stage
 * objects that Update checks each frame. A private flag marks the running stage, and when that
 * stage's animation or audio ends, Update clears the flag and calls the next step. Dialogue
 * methods play clip arrays through AudioClipPlayer and store a follow-up method in its
 * tempForItem.
 */
using UnityEngine;

public class ShopC : MonoBehaviour {
	public SimpleTalkClip.STClip[] FirstTalk;
	public SimpleTalkClip.STClip[] GetMoreProduct;
	public SimpleTalkClip.STClip[] MestSpeech;
	public SimpleTalkClip.STClip[] Spasli;
	public SimpleTalkClip.STClip[] BlogodoritBase;
	public SimpleTalkClip.STClip[] ObmenBochki;
	public SimpleTalkClip.STClip[] DayteViski;
	public SimpleTalkClip.STClip[] DayteKonservi;
	public SimpleTalkClip.STClip[] NichegoNeNujno;
	public GameObject cofe;
	public TakeItemEvent takeCofe;
	public GameObject petka;
	public GameObject  wich;
	public GameObject torgash;
	public GameObject torgashNerv;
	public GameObject pAndw;
	public GameObject kuzmichVrivaetsa;
	public GameObject grobitekTalk;
	public GameObject wichVisrel;
	public GameObject bochka;
	public GameObject viski;
	public GameObject konservi;
	public GameObject dostalBochku;
	public GameObject dostalViski;
	public GameObject dostalKonservi;
	public Transform pPoint;
	public Transform wPoint;
	public TakeItemEvent	viskiTake;
	/// <summary>
	/// Each flag marks one running stage for Update to check, and it is cleared before the next
	/// step is called, so each transition runs once.
	/// </summary>
	private bool isPlayAnimPAndW;
	private bool isPlayAnimOgrab1;
	private bool isPlayAnimTalk;
	private bool isPlayAnimVisterl;
	private bool isPlayAnimDostalBochku;
	private bool isPlayAnimDostalViski;
	private bool isPlayAnimDostalKonservi;

	/// <summary>
	/// Drops every inspector reference before UnloadUnusedAssets, so assets held only by these
	/// fields are no longer referenced when the unload runs.
	/// </summary>
	void OnDestroy(){
		FirstTalk = null;
		GetMoreProduct = null;
		MestSpeech = null;
		Spasli = null;
		BlogodoritBase = null;
		ObmenBochki = null;
		DayteViski = null;
		DayteKonservi = null;
		NichegoNeNujno = null;
		cofe = null;
		petka = null;
		wich = null;
		torgash = null;
		torgashNerv = null;
		pAndw = null;
		kuzmichVrivaetsa = null;
		grobitekTalk = null;
		wichVisrel = null;
		bochka = null;
		viski = null;
		konservi = null;
		dostalBochku = null;
		dostalViski = null;
		dostalKonservi = null;
		Resources.UnloadUnusedAssets ();
	}


	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets ();
		// Taking the whisky item calls VzyaloViski, which sets VzyaliViski and so changes the
		// branch that TalkBarmen picks.
		viskiTake.ActionEnd = VzyaloViski;
		if(Singleton<SaveGame>.GetSingleton().gameInfo["ShopFirst"].AsBool){
			Singleton<AudioClipPlayer>.
				GetSingleton().PlayClicp(FirstTalk);
			// Stores false under ShopFirst, the key checked above, so FirstTalk is not chosen on
			// later loads.
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("ShopFirst", "false");
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PoluchilKuzmichChulok"].AsBool &&
		                               !Singleton<SaveGame>.GetSingleton().gameInfo["Ograbili"].AsBool){
			// Both flags are written before the chain starts, so the check above fails on the next
			// load and the robbery plays once.
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PoluchilKuzmichChulok", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Ograbili", "true");
			OgroblenieStart();
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo["gCofe"].AsBool){
			cofe.SetActive(true);
		}else{
			cofe.SetActive(false);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(isPlayAnimPAndW){
			// normalizedTime counts the completed loops of the current layer 0 state, so a value
			// above 1, such as 1.02, means the pAndw animation has played through once.
			if(pAndw.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1){
				isPlayAnimPAndW = false;
				OpenDor();
			}
		}
		if(isPlayAnimOgrab1){
			if(!kuzmichVrivaetsa.audio.isPlaying){
				isPlayAnimOgrab1 = false;
				TalkGrobitel();
			}
		}
		if(isPlayAnimTalk){
			if(!grobitekTalk.audio.isPlaying){
				isPlayAnimTalk = false;
				Vistril();
			}
		}
		if(isPlayAnimVisterl){
			if(!wichVisrel.audio.isPlaying){
				isPlayAnimVisterl = false;
				TalkBarmenOgr();
			}
		}
		// The three item stages follow one pattern: the trader stays hidden while the hand-over
		// object's audio plays, and when it stops the trader returns and the item object is shown.
		if(isPlayAnimDostalBochku){ 
			if(!dostalBochku.audio.isPlaying){
				isPlayAnimDostalBochku = false;
				torgash.SetActive(true);
				dostalBochku.SetActive(false);
				bochka.SetActive(true);
			}
		}
		if(isPlayAnimDostalViski){ 
			if(!dostalViski.audio.isPlaying){
				isPlayAnimDostalViski = false;
				torgash.SetActive(true);
				dostalViski.SetActive(false);
				viski.SetActive(true);
			}
		}
		if(isPlayAnimDostalKonservi){ 
			if(!dostalKonservi.audio.isPlaying){
				isPlayAnimDostalKonservi = false;
				torgash.SetActive(true);
				dostalKonservi.SetActive(false);
				konservi.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Branches are tried in order, so the first-speech flag wins over the rest. Example: after
	/// DostalKonservi, VzyaliKonservi is true and VzyaliViski is false. With Ograbili true, the
	/// second branch fails on VzyaliKonservi and the third on VzyaliViski, so NichegoNeNujno plays.
	/// </summary>
	public void TalkBarmen(){
		if(Singleton<SaveGame>.GetSingleton().gameInfo["BarmenFirstSpeech"].AsBool){
			Singleton<AudioClipPlayer>.
				GetSingleton().PlayClicp(GetMoreProduct);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = MestActiveted;
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("BarmenFirstSpeech", "false");
		}else if(Singleton<SaveGame>.GetSingleton().gameInfo["Ograbili"].AsBool &&
		         !Singleton<SaveGame>.GetSingleton().gameInfo["VzyaliViski"].AsBool &&
		         !Singleton<SaveGame>.GetSingleton().gameInfo["VzyaliKonservi"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BlogodoritBase);
		}else if(Singleton<SaveGame>.GetSingleton().gameInfo["VzyaliViski"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(DayteKonservi);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = DostalKonservi;
		}else if(Singleton<SaveGame>.GetSingleton().gameInfo["VzyaliKonservi"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NichegoNeNujno);
		}else{
			Singleton<AudioClipPlayer>.
				GetSingleton().PlayClicp(MestSpeech);
		}
	}

	public void MestActiveted(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("MestActiveted", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PosleMagazina","true");
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Broadway");
	}

	public void TakeCofe(){
		takeCofe.StartEvent();
	}

	/// <summary>
	/// Hides petka, wich and the star button, shows the combined pAndw animation and starts the
	/// first stage.
	/// </summary>
	private void OgroblenieStart (){
		Debug.Log("Ogroblenie");
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		petka.SetActive(false);
		wich.SetActive(false);
		pAndw.SetActive(true);
		isPlayAnimPAndW = true;
	}

	/// <summary>
	/// Swaps the trader for the nervous version and plays frame animation 0 on kuzmichVrivaetsa,
	/// and Update then waits for its audio to stop.
	/// </summary>
	private void OpenDor(){
		torgash.SetActive(false);
		torgashNerv.SetActive(true);
		pAndw.SetActive(false);
		kuzmichVrivaetsa.SetActive(true);
		kuzmichVrivaetsa.GetComponent<PackedSprite>().PlayAnim(0);
		isPlayAnimOgrab1 = true;
	}

	private void TalkGrobitel(){
		kuzmichVrivaetsa.SetActive(false);
		grobitekTalk.SetActive(true);
		isPlayAnimTalk = true;
	}

	/// <summary>
	/// petka and wich are still inactive here, so they are moved to pPoint and wPoint and appear
	/// there when TalkBarmenOgr reactivates them.
	/// </summary>
	private void Vistril(){
		grobitekTalk.SetActive(false);
		wichVisrel.SetActive(true);
		isPlayAnimVisterl = true;
		petka.transform.position = pPoint.position;
		wich.transform.position = wPoint.position;
	}

	/// <summary>
	/// Final stage: restores the characters and the calm trader, plays Spasli and stores
	/// DostalBochku as the follow-up.
	/// </summary>
	private void TalkBarmenOgr(){
		petka.SetActive(true);
		wich.SetActive(true);
		torgash.SetActive(true);
		torgashNerv.SetActive(false);
		wichVisrel.SetActive(false);
		Singleton<AudioClipPlayer>.
			GetSingleton().PlayClicp(Spasli);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = DostalBochku;
	}

	public void DostalBochku(){
		torgash.SetActive(false);
		dostalBochku.SetActive(true);
		isPlayAnimDostalBochku = true;
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("gSpirt", "true");
	}

	/// <summary>
	/// Does nothing unless NeedViskiForBomj is set. Otherwise it resets the star UI, plays
	/// ObmenBochki and stores DostalViski as the follow-up.
	/// </summary>
	public void GetViski(){
		if(Singleton<SaveGame>.GetSingleton().gameInfo["NeedViskiForBomj"].AsBool){
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(ObmenBochki);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = DostalViski;
		}
	}

	public void DostalViski(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("gViski", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Spirt", "false");
		torgash.SetActive(false);
		dostalViski.SetActive(true);
		isPlayAnimDostalViski = true;
	}

	/// <summary>
	/// Sets gKonservi and VzyaliKonservi and writes false under VzyaliViski, which moves TalkBarmen
	/// to its NichegoNeNujno branch, then starts the hand-over stage.
	/// </summary>
	public void DostalKonservi(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("gKonservi", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("VzyaliKonservi", "true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("VzyaliViski", "false");
		torgash.SetActive(false);
		dostalKonservi.SetActive(true);
		isPlayAnimDostalKonservi = true;
	}

	public void VzyaloViski(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("VzyaliViski", "true");
	}
}
