/*
 * Drives the intro as a chain of Resources prefabs named in ScenesArray, keeping one instance
 * alive and preloading the next. Start loads the language's subtitle file, plays the intro movie
 * and begins FirstPlat, which instantiates the first entry and loads the second asynchronously
 * into nextObject. Scene scripts call NextPlayScenes when a piece ends; it swaps in the preloaded
 * object at once if loading has finished, otherwise sets needLoad so Update does it once isEndLoad
 * turns true. After the last entry the Gadukino level is loaded.
 */
using UnityEngine;
using System.Collections;

public class IntroController : Singleton<IntroController> {
	
	public string[] ScenesArray;
	/// <summary>
	/// Count of entries instantiated so far; after each load nextObject holds the asset of
	/// ScenesArray[index].
	/// </summary>
	private int index;
	private GameObject temp;
	private UnityEngine.Object resurs;
	public bool isHomePetka;

	
	public UnityEngine.Object nextObject;
	
	public GameObject skipsButton;
	
	
	void OnDestroy () {
		ScenesArray = null;
		temp = null;
		resurs = null;
		nextObject = null;
		skipsButton = null;
	}
	
	
	void Start () {
		if (ImLoc.Lang == "RU") {
			// The subtitle resource name is "p1-speech-" plus the language code, e.g.
			// p1-speech-RU.
			Singleton<SubtitlesController>.GetSingleton().Intelis("p1-speech-" + ImLoc.Lang);
		} else {
			Singleton<SubtitlesController>.GetSingleton().Intelis("p1-speech-" + ImLoc.Lang);
		}

		// The movie plays in both branches; the first run also stores IS_SHOW_INTRO and saves
		// PlayerPrefs.
		if(PlayerPrefs.HasKey("IS_SHOW_INTRO")) 
		{
			if (ImLoc.Lang == "RU") {
				Handheld.PlayFullScreenMovie ("intro-RU.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			} else {
				Handheld.PlayFullScreenMovie ("intro-EN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			}
		} 
		else // в первый раз покажем видео
		{
			PlayerPrefs.SetInt("IS_SHOW_INTRO",1);
			if (ImLoc.Lang == "RU") {
				Handheld.PlayFullScreenMovie ("intro-RU.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			} else {
				Handheld.PlayFullScreenMovie ("intro-EN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			}

			PlayerPrefs.Save();
		}

		StartCoroutine(StartScen());
	}

	
	void Update () 
	{
	
		// A NextPlayScenes call that arrived while a load was running is carried out here on the
		// first frame after the load finishes.
		if (needLoad && isEndLoad) 
		{
			needLoad = false;
			isEndLoad = false;
			StartCoroutine(Gonext());
		}
	}
	/// <summary>
	/// Set when a swap was requested before the preload had finished.
	/// </summary>
	private bool needLoad;
	/// <summary>
	/// True once the current preload has completed and no swap is running.
	/// </summary>
	private bool isEndLoad;

	public void NextPlayScenes ()
	{
		// Example with three entries: FirstPlat leaves index 1; the first call shows entry 1 and
		// preloads 2; the second shows 2 with nothing to preload; the third finds index 3 equal to
		// Length and loads Gadukino.
		if (ScenesArray.Length != index) // если есть следующий загруженный ассет - выключу предыдущий и загружу следующий
		{
			if (isEndLoad) 
			{
				// Cleared before starting, so another call during this swap sets needLoad instead
				// of starting a second Gonext.
				isEndLoad = false;
				StartCoroutine(Gonext());
			} else {
				needLoad = true;
			}
		}
		else
		{
			Application.LoadLevel("Gadukino");
		}
	}
	
	private IEnumerator Gonext () 
	{
		resurs = nextObject;
		// The previous instance is destroyed before the next is instantiated, so only one piece is
		// alive.
		Destroy(temp);
		temp = Instantiate(resurs) as GameObject;
		resurs = nextObject;
		
		// No preload after the last entry; nextObject keeps the asset just used.
		if (ScenesArray.Length != index + 1) 
		{
			ResourceRequest request = Resources.LoadAsync(ScenesArray[index + 1]);
			
			yield return request;
			nextObject = request.asset;
			
		}
		Resources.UnloadUnusedAssets();
		yield return new WaitForEndOfFrame();
		isEndLoad = true;
		index ++;
	}
	
	private IEnumerator FirstPlat () 
	{
		resurs = Resources.Load(ScenesArray[index]);
		temp = Instantiate(resurs) as GameObject;
		// Reads index + 1 unchecked, so ScenesArray needs at least two entries.
		ResourceRequest request = Resources.LoadAsync(ScenesArray[index + 1]);
		
		yield return request;
		nextObject = request.asset;
		
		index ++;
		isEndLoad = true;
	}
	
	private IEnumerator StartScen()
	{
		yield return new WaitForEndOfFrame();
		Singleton<SubtitlesController>.GetSingleton().HideSuntitles();
		yield return new WaitForEndOfFrame();
		StartCoroutine(FirstPlat());
	}
	
	
	
	public void Skip () 
	{
		Debug.Log("SkipButton");
		// Every talk controller found in the scene gets SkipTalk; both may be called.
		if (FindObjectOfType<KranController>() != null) 
		{
			FindObjectOfType<KranController>().SkipTalk();
		} 
		if (FindObjectOfType<PDomController>() != null) 
		{
			FindObjectOfType<PDomController>().SkipTalk();
		}
	}
	
	
	/// <summary>
	/// Called by KranController and PDomController to show or hide the skip button.
	/// </summary>
	public void SkipButton (bool temp) 
	{
		skipsButton.SetActive(temp);
	}
}
