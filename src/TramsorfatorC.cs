/*
 * Runs the transformer scene as a chain of steps. FirstSpechProvod plays firstTalk and queues
 * UseTransformator, which sends Wich walking with PlayWitchAnim as its Finish callback. That
 * method sends Petka with PetkaAnim as its callback. Update then waits for AnimPetka's audio to
 * stop before DialogWichtoPetka plays lastTalk and queues EndPlayAnimDialog. When the scene is
 * loaded again with PlayVrivDinamita set, Start plays the discharge animation instead and then
 * loads Dung00.
 */
using UnityEngine;

public class TramsorfatorC : MonoBehaviour {
	public UniversalEvent provod;
	public GameObject oldProvod;
	public PathFollower Wich;
	public PathFollower Petka;
	public GameObject WichAnim;
	public GameObject hideWitch;
	public Transform pointWich;
	public Transform pintPetka;
	public GameObject hidePetka;
	public GameObject AnimPetka;
	public GameObject rubilnikUp;
	public GameObject rubilnikDown;
	public GameObject animTalkVich;
	public SimpleTalkClip.STClip[]  lastTalk;
	public SimpleTalkClip.STClip[]  firstTalk;
	private bool isPlayengAnimPetka;
	private bool isPlayengAnimRazryad;
	public GameObject AnimRazryad;

	// Use this for initialization
	void Start () {
		CheckStateLocation();
	}

	/// <summary>
	/// Each flag marks one running animation; it is cleared before the next step is called, so each
	/// step runs once.
	/// </summary>
	void Update(){
		if(isPlayengAnimPetka){
			if(!AnimPetka.GetComponent<AudioSource>().isPlaying){
				isPlayengAnimPetka = false;
				DialogWichtoPetka();
			}
		}
		if(isPlayengAnimRazryad){
			if(!AnimRazryad.GetComponent<AudioSource>().isPlaying){
				isPlayengAnimRazryad = false;
				LoadDangeon();
			}
		}
	}

	public void Used1Rubilnik(){

	}

	public void FirstSpechProvod(){
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstTalk);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = UseTransformator;
	}

	public void UseTransformator(){
		Debug.Log("play transformator");
		provod.isDisable = true;
		WichWolofProvod();
	}

	public void WichWolofProvod(){
		// Hides the star button and resets the UI state before Wich starts walking.
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Wich.GoToPoint(pointWich.position);
		Wich.Finish = PlayWitchAnim;
	}

	public void PlayWitchAnim(){
		hideWitch.SetActive(false);
		WichAnim.SetActive(true);
		provod.gameObject.SetActive(false);
		oldProvod.SetActive(false);
		PetkaFolow();
	}

	private void PetkaFolow(){
		Petka.GoToPoint(pintPetka.position);
		Petka.Finish = PetkaAnim;
	}

	/// <summary>
	/// Hides Petka and the raised switch while AnimPetka plays, and Update calls DialogWichtoPetka
	/// when its audio stops.
	/// </summary>
	public void PetkaAnim(){
		AnimPetka.SetActive(true);
		rubilnikUp.SetActive(false);
		Petka.gameObject.SetActive(false);
		isPlayengAnimPetka = true;
	}

	public void DialogWichtoPetka (){
		WichAnim.SetActive(false);
		AnimPetka.SetActive(false);
		Petka.gameObject.SetActive(true);
		rubilnikDown.SetActive(true);
		animTalkVich.SetActive(true);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(lastTalk);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = EndPlayAnimDialog;
	}

	/// <summary>
	/// Records PlayVrivDinamita, which sends the next Start of this scene into the discharge branch
	/// of CheckStateLocation, then moves to Dung02_1.
	/// </summary>
	public void EndPlayAnimDialog(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PlayVrivDinamita", "true");
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung02_1");
	}



//-----------------------------CheackLocation------------------------
	private void CheckStateLocation(){
		// On a return after the dialogue, this hides the characters and wires and plays animation
		// 0 of AnimRazryad. Update loads Dung00 once its audio ends.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PlayVrivDinamita"].AsBool){
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
			oldProvod.SetActive(false);
			Petka.gameObject.SetActive(false);
			Wich.gameObject.SetActive(false);
			provod.gameObject.SetActive(false);
			AnimRazryad.SetActive(true);
			AnimRazryad.GetComponent<PackedSprite>().PlayAnim(0);
			isPlayengAnimRazryad = true;
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	
	private void LoadDangeon(){
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Dung00");
	}
}
