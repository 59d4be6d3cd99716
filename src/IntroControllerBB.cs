/*
 * Runs a second intro as a sequence of Resources prefabs from ScenesArray, with a loading screen
 * covering each swap. Start localizes the loading text, plays the movie and starts FirstPlat,
 * which shows the first entry. SceneEndBBIntro calls NextLoc when a piece's sound ends; Gonext
 * shows the loading screen, destroys the current instance, waits until it is gone, then loads and
 * shows ScenesArray[index]. EndIntro gives SaveGame the name Broadway and its StartLoadLevel
 * callback, then loads the BrightonBeach level.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class IntroControllerBB : Singleton<IntroControllerBB> {

	
	public string[] ScenesArray;
	/// <summary>
	/// Index of the next entry to show; advanced after each instance is shown.
	/// </summary>
	private int index;
	private GameObject temp;
	private UnityEngine.Object resurs;
	public Object nextObject;

	public GameObject loadingScreen;
	public Text LSText;
	
	void OnDestroy () {
		ScenesArray = null;
		temp = null;
		resurs = null;
		nextObject = null;

		loadingScreen = null;
	}
	
	
	void Start () {

		if (ImLoc.Lang == "RU") {
			LSText.text = "Загрузка...";
		} else {
			LSText.text = "Loading...";
		}


		// First run uses FullScreenMovieControlMode.Hidden, so input cannot cancel the movie;
		// later runs allow cancelling.
		if(PlayerPrefs.HasKey("IS_SHOW_PERELET")) 
		{
			Handheld.PlayFullScreenMovie ("perelet.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		} 
		else // в первый раз покажем видео
		{
			PlayerPrefs.SetInt("IS_SHOW_PERELET",1);
			Handheld.PlayFullScreenMovie ("perelet.mp4", Color.black, FullScreenMovieControlMode.Hidden);
			PlayerPrefs.Save();
		}


		StartCoroutine(FirstPlat());
	}
	
	
	void Update () 
	{

	}

	/// <summary>
	/// Reads ScenesArray[index] unchecked, so NextLoc may be called at most once per entry after
	/// the first.
	/// </summary>
	private IEnumerator Gonext () 
	{

		resurs = nextObject;
			// The loading screen gets three frame ends to appear before the old instance is
			// destroyed.
			loadingScreen.SetActive(true);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Destroy(temp);

			// Destroy completes at the end of the frame, after which Unity's null comparison turns
			// true, so this loop waits until the old piece is really gone.
			while (temp!=null) 
			{
				yield return new WaitForEndOfFrame();
			}
			// Runs after the destroy so the old piece's assets are no longer referenced and can be
			// released.
			Resources.UnloadUnusedAssets();
			yield return new WaitForSeconds(0.2f);
			temp = Instantiate(Resources.Load(ScenesArray[index]) as GameObject) as GameObject;
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			// The instance is activated explicitly, so prefabs saved inactive still appear.
			temp.SetActive(true);
			loadingScreen.SetActive(false);
		index ++;


	}
	
	
	
	private IEnumerator FirstPlat () 
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The loading screen is hidden before the first entry loads.
		loadingScreen.SetActive(false);
		
		resurs = Resources.Load(ScenesArray[index]);
		yield return new WaitForSeconds(0.2f);
		temp = Instantiate(resurs) as GameObject;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		temp.SetActive(true);
		index ++;

	}
	
	public void NextLoc () 
	{
			StartCoroutine(Gonext());
	}
	
	public void EndIntro () 
	{
		Debug.Log("End Intro");
		Singleton<SaveGame>.GetSingleton().needLoadLevelName = "Broadway";
		Singleton<SaveGame>.GetSingleton().LoadLevelEvent = Singleton<SaveGame>.GetSingleton().StartLoadLevel;
		loadingScreen.SetActive(true);
		Application.LoadLevel("BrightonBeach");
	}
}
