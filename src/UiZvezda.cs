/*
 * Acts as the scene singleton for the mode menu. Each mode method hides the menu, sets stateUI,
 * shows the matching icon and usually clears the held item, and the tap scripts read these values.
 * It also opens the inventory, map, loading screen and end sprite, loads subtitles for the scene
 * and language, keeps the screen awake and autosaves about every two minutes.
 */
using UnityEngine;
using System.Collections;

public enum ZvezdaState{
	Normal,
	Eyes,
	Talk,
	Hand,
	Use,
	Walk,
	Case,
	Vich
}

public class UiZvezda : Singleton<UiZvezda> {
	public GameObject Zvezda;
	public ZvezdaState stateUI;
	public GameObject[] AnimIcon;
	public GameObject CaseOpen;
	public PackedSprite animationItem;
	public GameObject ZvezdaButton;
	public GameObject map;
	public GameObject SaveGame1;
	public GameObject loadingScreen;
	public InvItems.IdItem CurentIdItem = InvItems.IdItem.Default;
	public GameObject spriteEnd;
	public UnityEngine.UI.Text LSText;
        /// <summary>
        /// Static, so the seconds count survives scene loads. autosavecount is the per-instance
        /// gate that lets one timer coroutine run at a time.
        /// </summary>
        static int autosavecounter = 0;
		int autosavecount = 1;

	void Start () {
		CurentIdItem = InvItems.IdItem.Default;
		if (Application.loadedLevelName == "Gadukino") {
			if(ImLoc.Lang == "RU")	
					Singleton<SubtitlesController>.GetSingleton ().Intelis ("p1-speech-" + ImLoc.Lang); else 
					Singleton<SubtitlesController>.GetSingleton ().Intelis ("p1-speech-" + ImLoc.Lang);

		} else if (Application.loadedLevelName == "BrightonBeach") {	
			if(ImLoc.Lang == "RU")	
					Singleton<SubtitlesController>.GetSingleton ().Intelis ("p2-speech-" + ImLoc.Lang); else 
					Singleton<SubtitlesController>.GetSingleton ().Intelis ("p2-speech-" + ImLoc.Lang);	
		}


	        // -1 equals SleepTimeout.NeverSleep, which keeps the device screen on during play.
	        Screen.sleepTimeout = -1;
	}

	// Update is called once per frame
	void Update () {
                // Each open gate starts one coroutine that bumps the shared counter and reopens
                // the gate after a second, so the counter rises about once per second.
                if (autosavecount == 1) {
						autosavecount = 0;
			StartCoroutine(autosaveCounter()); 
			AutoSave (); 
					}
    }

	public IEnumerator autosaveCounter () {
        yield return new WaitForSeconds (1);
        autosavecounter++;
		autosavecount = 1;
       	Resources.UnloadUnusedAssets ();
    }

    public void AutoSave () {
        // At 120 ticks, about two minutes, the save panel is briefly activated so GameObject.Find
        // can reach Save_1, which only works on active objects. The save then runs and the panel
        // is hidden again.
        if (autosavecounter == 120) {
			SaveGame1.SetActive(true);
			GameObject.Find("Save_1").GetComponent<SaveButton>().SaveGameInfo();
			autosavecounter = 0;
			SaveGame1.SetActive(false);
			Resources.UnloadUnusedAssets();
        }
    }

	public void ShowZveda(bool show){
		Zvezda.SetActive (show);
	}
	
	public void ShowMenuZvezda (){
		Zvezda.SetActive (!Zvezda.activeSelf);
	}
	
	public void Eyes (){
		Zvezda.SetActive (false);
		stateUI =ZvezdaState.Eyes;
		ChengeIcon (1);
		SetImageGetItem(InvItems.IdItem.Default);
	}
	
	public void Talk(){
		Zvezda.SetActive (false);
		stateUI =ZvezdaState.Talk;
		ChengeIcon (2);
		SetImageGetItem(InvItems.IdItem.Default);
	}
		
	/// <summary>
	/// Unlike the other modes, Hand leaves CurentIdItem as it is, so an item already held stays
	/// selected.
	/// </summary>
	public void Hand(){
		Zvezda.SetActive (false);
		stateUI = ZvezdaState.Hand;
		ChengeIcon (3);
	}
	
	public void Use(){
		Zvezda.SetActive (false);
		stateUI = ZvezdaState.Use;
		ChengeIcon (4);
		SetImageGetItem(InvItems.IdItem.Default);
	}
	
	public void Walk(){
		Zvezda.SetActive (false);
		stateUI = ZvezdaState.Walk;
		ChengeIcon (5);
		SetImageGetItem(InvItems.IdItem.Default);
	}
	
	/// <summary>
	/// Opens the inventory without changing stateUI, so the previous mode stays in effect.
	/// </summary>
	public void Case(){
		Zvezda.SetActive (false);
		CaseOpen.SetActive (true);
		Singleton<ScrollWiew>.GetSingleton().RefreshInventar ();
	}
	public void Vich(){
		Zvezda.SetActive (false);
		stateUI = ZvezdaState.Vich;
		ChengeIcon (6);
		SetImageGetItem(InvItems.IdItem.Default);
		CaseOpen.SetActive (false);
	}

	public void SetDefaultState(){
		stateUI = ZvezdaState.Normal;
		ChengeIcon (0);
		SetImageGetItem (InvItems.IdItem.Default);
	}
	
	/// <summary>
	/// Indices follow the callers: 0 Normal, 1 Eyes, 2 Talk, 3 Hand, 4 Use, 5 Walk, 6 Vich, so
	/// AnimIcon needs at least seven entries.
	/// </summary>
	void ChengeIcon(int index){
		foreach(GameObject tempIn in AnimIcon)
		{
			tempIn.SetActive(false);
		}
		AnimIcon [index].SetActive (true);
	}
	
	/// <summary>
	/// Default plays the animation at index 0. Any other item plays the animation named after its
	/// enum member, for example Palka plays "Palka".
	/// </summary>
	public void SetImageGetItem(InvItems.IdItem itemId){
		if (itemId == InvItems.IdItem.Default) {
				CurentIdItem = InvItems.IdItem.Default;
			animationItem.PlayAnim (0);
		}else {
			CurentIdItem = itemId;
			animationItem.PlayAnim (itemId.ToString ());
		}
	}
	
	public void SetActiveZvezdaButton (bool temp){
		
		ZvezdaButton.SetActive (temp);
	}
	
	public void ShowLoadingScreen(bool isActive){
		// Any language other than RU gets the English label.
		if(ImLoc.Lang == "RU")	LSText.text = "Загрузка..."; else LSText.text="Loading...";
		loadingScreen.SetActive (isActive);
	}
	
	public void ShowEndStprite(){
		spriteEnd.SetActive (true);
	}
	
	public void ShowMap(bool isShow){
		map.SetActive (isShow);
	}
	
	public void QuitGame(){
		Application.Quit ();
	}
	
	public void DeleteSave(){
		PlayerPrefs.DeleteAll ();
	}
}
