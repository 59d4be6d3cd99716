/*
 * Runs Billi's scene. Start hides Billi if he was already hired, then walks petka and vich to
 * their points while a door-close animation plays. Update waits for the door to stop animating,
 * then shows the open door and plays Billi's animation 2 with its audio. Each walker's Finish
 * calls ChekPlant, and only the later arrival passes that check and plays FirstTalk on the first
 * visit. TalkBili picks a clip set from the hiring flags.
 */
using UnityEngine;

public class WinAveC : MonoBehaviour {
	public SimpleTalkClip.STClip[] FirstTalk;
	public SimpleTalkClip.STClip[] BaseTalk;
	public SimpleTalkClip.STClip[] Rabota;
	public SimpleTalkClip.STClip[] Poshli;
	public GameObject Billi;
	public PathFollower petka;
	public PathFollower vich;
	public Transform pointFotVich;
	public Transform pointForPetka;
	public GameObject DorOpen;
	public PackedSprite DorCloseAnim;
	public PackedSprite AnimBilli;
	private bool isPlayAnim = false;
	// Use this for initialization
	void Start () {
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		if(Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool){
			Billi.SetActive(false);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		GoToBilli();
	}

	void Update(){
		if(isPlayAnim){
			if(!DorCloseAnim.IsAnimating()){
				isPlayAnim = false;
				DorCloseAnim.gameObject.SetActive(false);
				DorOpen.SetActive(true);
				AnimBilli.PlayAnim(2);
				AnimBilli.gameObject.audio.Play();
			}
		}
	}

	public void GoToBilli(){
		// Walking is skipped only when both characters already stand at their points by x, and the
		// door animation starts in either case.
		if(petka.gameObject.transform.position.x !=  pointForPetka.position.x ||
		   	vich.gameObject.transform.position.x !=   pointFotVich.position.x){
				petka.GoToPoint(pointForPetka.position);
				petka.Finish = ChekPlant;
				vich.GoToPoint(pointFotVich.position);
				vich.Finish = ChekPlant;
		}
		DorCloseAnim.PlayAnim(2);
		isPlayAnim = true;
	}

	/// <summary>
	/// Both walkers call this when they finish, with exact float equality on x. If petka arrives
	/// first, vich's x still differs and nothing happens. When vich then arrives, both match and
	/// CheckBilli runs.
	/// </summary>
	public void ChekPlant(){
		if(petka.gameObject.transform.position.x ==  pointForPetka.position.x){
		   if(vich.gameObject.transform.position.x ==   pointFotVich.position.x){
				CheckBilli();
			}
		}
	}

	public void CheckBilli(){
		// FirstTalk plays once, because the flag is then written false.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["FirstSpeechBilli"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstSpeechBilli", "false");
		}
	}

	public void TalkBili(){
		// Hiring needs NeedAsistent and no earlier hire. Once hired, later talks play Poshli, and
		// otherwise BaseTalk plays.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["NeedAsistent"].AsBool &&
		   !Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Rabota);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("BilliVzyaliNaRabotu", "true");
		}else if(Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Poshli);
		}else{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseTalk);
		}
	}
}
