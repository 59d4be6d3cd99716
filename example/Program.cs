// Plays the engine's part for the Gadukino scene: builds it and the Hutor location with the real
// scripts, queues Hutor as the menu does, runs frames and taps, and prints what happens.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Last location name and voice clip name that Watch printed, so each is printed once when it
	/// changes; the wait conditions in Main also read clip.
	/// </summary>
	static string location, clip;

	public static void Main()
	{
		// Reset comes before every registration because it clears the registered scenes and
		// assets, time, input and the exception log.
		Engine.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adventure-prefs"));
		Engine.RegisterScene("Gadukino", Scenes.Game);
		// Both language assets get the same JSON, keyed by the clip names that Scenes.Lines gives
		// the dialogue, so a line's subtitle is found in either asset.
		string lines = "{\"Hutor.first\": \"Petka: Well, here we are at the farm.\", \"Well.talk\": \"Vich: An old well. Deep, too.\"}";
		Engine.RegisterAsset("p1-speech-RU", new TextAsset(lines));
		Engine.RegisterAsset("p1-speech-EN", new TextAsset(lines));
		// The Hutor prefab is registered as "Gadukino/Hutor" before the scene is built.
		Hutor();
		Engine.LoadScene("Gadukino");
		SaveGame save = Singleton<SaveGame>.GetSingleton();
		save.needLoadLevelName = "Hutor";
		save.LoadLevelEvent = save.StartLoadLevel;

		// Waits until the first line has started and its audio has stopped; Run gives up after 30
		// seconds of game time, and Main goes on either way.
		Run(() => clip == "Hutor.first" && !Singleton<AudioClipPlayer>.GetSingleton().audio.isPlaying);
		Singleton<UiZvezda>.GetSingleton().Walk();
		// Tap only queues a Began touch. The next Step reads it and clears it at that Step's end,
		// so a Run must follow each Tap.
		Tap(new Vector2(3, -1));
		PathFollower petka = Singleton<CharacterMoveControler>.GetSingleton().petka.GetComponent<PathFollower>();
		// Checks with a 0.01 tolerance rather than for equality.
		Run(() => Vector2.Distance(petka.transform.position, new Vector2(3, -1)) < 0.01f);
		Console.WriteLine("Petka reached " + (Vector2)petka.transform.position);
		Singleton<UiZvezda>.GetSingleton().Talk();
		Tap(new Vector2(6, 1));
		Run(() => clip == "Well.talk" && !Singleton<AudioClipPlayer>.GetSingleton().audio.isPlaying);
		Console.WriteLine("Petka stands at " + petka.transform.position);
	}

	static void Hutor()
	{
		Location hutor = Scenes.Location("Hutor");
		PackedSprite petka = Scenes.Speaker("PetkaTalk", hutor.petka.transform);
		PackedSprite vich = Scenes.Speaker("VichTalk", hutor.vich.transform);
		HutorC controller = hutor.Add<HutorC>();
		controller.keyFirstEvent = "Hutor_First";
		controller.juravalKey = "Hutor_Juravl";
		controller.kolodecKey = "Hutor_Kolodec";
		controller.palkaKey = "Palka";
		controller.firstSpeech = Scenes.Lines(petka, "Hutor.first");
		controller.firstPosPetka.position = new Vector3(-1, -2);
		controller.juravalSPalkoy.SetActive(false);
		SimpleTalk well = Scenes.Make<SimpleTalk>("Well", hutor.root.transform, new Vector3(6, 1));
		Scenes.Fill(well).talk = Scenes.Lines(vich, "Well.talk");
		well.tag = "Used";
		well.gameObject.AddComponent<Collider2D>();
	}

	static void Tap(Vector2 point)
	{
		Console.WriteLine("Tap at " + point);
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = point });
	}

	/// <summary>
	/// Watch runs before each check, so changes are printed even on the frame the condition first
	/// holds. The limit of 30 game seconds ends a wait that never succeeds without an error.
	/// </summary>
	static void Run(Func<bool> until)
	{
		Engine.RunUntil(() => { Watch(); return until(); }, 30);
	}

	static void Watch()
	{
		GameObject loc = GameObject.FindGameObjectWithTag("Location");
		if (loc != null && loc.name != location) Console.WriteLine("Location loaded: " + (location = loc.name));
		AudioSource voice = Singleton<AudioClipPlayer>.GetSingleton().audio;
		// A clip is printed when it starts playing, along with the subtitle text shown at that
		// moment; a clip that is replayed under the same name is not printed again.
		if (voice.isPlaying && voice.clip.name != clip)
			Console.WriteLine("Dialogue: " + (clip = voice.clip.name) + " - " + Singleton<SubtitlesController>.GetSingleton().subtitlesText.text);
	}
}
