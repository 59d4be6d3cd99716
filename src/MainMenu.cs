/*
 * Holds the main-menu button handlers: starting the game, opening BrightonBeach, quitting, wiping
 * stored data and playing the credits video in the current language.
 */
using UnityEngine;
using System;

public class MainMenu : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void PlayGame ()
		{
				// When Intro_show reads false, Gadukino loads directly. Otherwise the flag is
				// stored as false, Hutor is queued as the level to load after the intro, and the
				// Intro scene opens.
				if (!Singleton<SaveGame>.GetSingleton ().gameInfo ["Intro_show"].AsBool) {
						Application.LoadLevel ("Gadukino");
				} else {
						Singleton<SaveGame>.GetSingleton ().gameInfo.Add ("Intro_show", "false");
						Singleton<SaveGame>.GetSingleton ().needLoadLevelName = "Hutor";
						Singleton<SaveGame>.GetSingleton ().LoadLevelEvent = new Action (Singleton<SaveGame>.GetSingleton ().StartLoadLevel);
						Application.LoadLevel ("Intro");
				}
		
		}

		public void PlayBrodewey ()
		{
				Application.LoadLevel ("BrightonBeach");
		}

		public void ExitGame ()
		{
				Application.Quit ();
		}

		public void DeleteAllSave ()
		{
				// Removes every PlayerPrefs key stored for the application.
				PlayerPrefs.DeleteAll ();
		}

		public void ShowVideoCredits ()
		{
				// Any language other than RU gets the English credits file.
				if (ImLoc.Lang == "RU")
						Handheld.PlayFullScreenMovie ("credits-RU.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput); else
						Handheld.PlayFullScreenMovie ("credits-EN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
}
