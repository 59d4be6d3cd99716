/*
 * End-to-end tests that drive the main menu, options, language selection, logo and intro
 * sequences, the star action menu and autosave through the Engine and Scenes helpers. They step
 * simulated time and assert on scene names, active objects, PlayerPrefs keys and the Log. Each
 * test builds its objects with Scenes.Make or registers assets and scene builders by name before
 * loading, so registration has to come before the LoadScene or the call that fetches them. Menu,
 * Cutscene and BBCutscene are shared builders, and Find locates spawned copies.
 */
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SystemTests : Play
{
	/// <summary>
	/// Creates a SaveGame only when Save is null, so repeated calls within one test keep using the
	/// same save. The single Engine.Step lets the menu's startup run before the caller acts on it.
	/// </summary>
	static MainMenu Menu()
	{
		if (Save == null) Scenes.Make<SaveGame>("SaveGame");
		MainMenu menu = Scenes.Make<MainMenu>("MainMenu");
		Engine.Step();
		return menu;
	}

	/// <summary>
	/// Spawned prefabs carry the "(Clone)" suffix, so Find("Kran") matches an instantiated copy of
	/// the registered asset and never the registered root itself.
	/// </summary>
	static GameObject Find(string name) { return GameObject.Find(name + "(Clone)"); }

	/// <summary>A cutscene prefab "Intro/name": a root holding the controller (with its AudioSource) and an animated sprite.</summary>
	static void Cutscene<T>(string name, params AudioClip[] sounds) where T : AnimClip, new()
	{
		GameObject root = Scenes.Obj(name);
		T controller = Scenes.Make<T>("Controller", root.transform);
		controller.gameObject.AddComponent<AudioSource>();
		PackedSprite sprite = Scenes.Make<PackedSprite>("Anim", root.transform);
		// Adds one 0.5-second animation per sound entry, named "a0", "a1" and so on. A null sound
		// still gets its own animation slot, which keeps the indexes of the two arrays aligned.
		sprite.animations = sounds.Select((s, i) => new SpriteAnimation("a" + i, 0.5f)).ToArray();
		// AnimationsC is set by reflection because it is looked up by name on T. Each clip uses
		// the same sprite and its matching "aN" animation, and isChekAndSound is true only where a
		// sound was given.
		typeof(T).GetField("AnimationsC").SetValue(controller, sounds.Select((s, i) => new AnimClip.AClip { sprite = sprite.gameObject, Anim = "a" + i, Sound = s, isChekAndSound = s != null }).ToArray());
		// The "Intro/" prefix matches the keys listed in IntroController.ScenesArray in J5.
		Engine.RegisterAsset("Intro/" + name, root);
	}

	[Fact]
	public void J1_MainMenuPlaysIntroOnceThenGadukinoBroadwayCreditsDeleteExit()
	{
		Scenes.Location("Hutor");
		// The first PlayGame goes to the Intro scene and stores Intro_show as "false". The second
		// call therefore bypasses the intro, reaches Gadukino and spawns Hutor within 5 seconds.
		Menu().PlayGame();
		Engine.Step();
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Equal("false", Save.gameInfo["Intro_show"].Value);
		Menu().PlayGame();
		Assert.True(Engine.RunUntil(() => Find("Hutor") != null, 5));
		Assert.Equal("Gadukino", Application.loadedLevelName);
		MainMenu menu = Menu();
		menu.PlayBrodewey();
		Engine.Step();
		Assert.Equal("BrightonBeach", Application.loadedLevelName);
		menu = Menu();
		// The credits movie file name follows ImLoc.Lang, so the two calls log the RU and EN files
		// separately, both with CancelOnInput.
		ImLoc.Lang = "RU";
		menu.ShowVideoCredits();
		ImLoc.Lang = "EN";
		menu.ShowVideoCredits();
		Assert.Contains("Movie credits-RU.mp4 CancelOnInput", Log);
		Assert.Contains("Movie credits-EN.mp4 CancelOnInput", Log);
		// DeleteAllSave is checked by the removal of the settings key, which exists after the
		// earlier scene loads.
		Assert.True(PlayerPrefs.HasKey("PlAYER_SATTING"));
		menu.DeleteAllSave();
		Assert.False(PlayerPrefs.HasKey("PlAYER_SATTING"));
		menu.ExitGame();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void J2_OptionsAreSavedAppliedReadBackAndStartANewGame()
	{
		Engine.RegisterAsset("p1-speech-EN", new TextAsset("{\"Line\": \"Petka: Hello\"}"));
		Engine.LoadScene("Gadukino");
		// The settings string has four dash-separated fields: talk, music, effect and the
		// subtitles flag. A fresh start writes "1-1-1-1".
		Assert.Equal("1-1-1-1", PlayerPrefs.GetString("PlAYER_SATTING"));
		AudioSource effect = Scenes.Make<EffectSoundVolume>("Effect").gameObject.AddComponent<AudioSource>();
		Engine.Run(0.2f);
		OptionController options = Singleton<OptionController>.GetSingleton();
		options.talk.value = 0.5f;
		options.music.value = 0.25f;
		options.efect.value = 0.75f;
		// CheangedValue writes the slider values in that order and applies them to the voice, the
		// music controller and every EffectSoundVolume source. For example, 0.5, 0.25 and 0.75
		// become "0.5-0.25-0.75-1".
		options.CheangedValue();
		Assert.Equal("0.5-0.25-0.75-1", PlayerPrefs.GetString("PlAYER_SATTING"));
		Assert.Equal(new[] { 0.5f, 0.25f, 0.75f }, new[] { Voice.volume, Singleton<MusicController>.GetSingleton().audio.volume, effect.volume });
		SubtitlesController subtitles = Singleton<SubtitlesController>.GetSingleton();
		subtitles.GetSubtitles("Line");
		Assert.Equal("Petka: Hello", subtitles.subtitlesText.text);
		subtitles.HideSuntitles();
		options.checkSubtitles.isOn = false;
		// Turning subtitles off sets the last field to 0, and later GetSubtitles calls leave the
		// frame hidden.
		options.ActivatedSubtitles(options.checkSubtitles);
		subtitles.GetSubtitles("Line");
		Assert.False(subtitles.subtitlesObject.activeSelf);
		Assert.Equal("0.5-0.25-0.75-0", PlayerPrefs.GetString("PlAYER_SATTING"));
		// Reloading the scene checks that the stored string is read back into the sliders and the
		// checkbox.
		Engine.LoadScene("Gadukino");
		Engine.Step();
		options = Singleton<OptionController>.GetSingleton();
		Assert.Equal(new[] { 0.5f, 0.25f, 0.75f }, new[] { options.talk.value, options.music.value, options.efect.value });
		Assert.False(options.checkSubtitles.isOn);
		// Hutor_First is preset to "false" so the test can see StartNewGame reset it to "true".
		// StartNewGame also leaves Intro_show "false" and queues Hutor to load after the intro.
		Save.gameInfo.Add("Hutor_First", "false");
		options.StartNewGame();
		Engine.Step();
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Equal(new[] { "true", "false", "Hutor" }, new[] { Save.gameInfo["Hutor_First"].Value, Save.gameInfo["Intro_show"].Value, Save.needLoadLevelName });
		Assert.NotNull(Save.LoadLevelEvent);
	}

	[Fact]
	public void J3_LanguageFollowsTheSystemLanguage()
	{
		// Each tuple pairs a system language with the expected language code and loading text.
		// SystemLanguage.Unknown falls back to EN.
		foreach ((SystemLanguage system, string lang, string loading) in new[] { (SystemLanguage.Russian, "RU", "Загрузка..."), (SystemLanguage.Unknown, "EN", "Loading...") })
		{
			Application.systemLanguage = system;
			Engine.LoadScene("Gadukino");
			ImLoc loc = Object.FindObjectOfType<ImLoc>();
			// Every Sprite field on ImLoc gets a sprite named after that field, so the names show
			// which field was used for each button state. For RU the expected names are RU, HLSRU,
			// PSRU and DSRU.
			foreach (var f in typeof(ImLoc).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(loc, new Sprite(f.Name));
			Engine.Step();
			Assert.Equal(lang, ImLoc.Lang);
			SpriteState state = loc.button.spriteState;
			Assert.Equal(new[] { lang, "HLS" + lang, "PS" + lang, "DS" + lang },
				new[] { loc.image.sprite, state.highlightedSprite, state.pressedSprite, state.disabledSprite }.Select(s => s.name));
			Star.ShowLoadingScreen(true);
			Assert.Equal(loading, Star.LSText.text);
		}
	}

	[Fact]
	public void J4_LogoChainPlaysBukaSkifKomarThenTheMenuMusic()
	{
		LoadingClip logo = Scenes.Make<LoadingClip>("Logo");
		GameObject buka = logo.buka = Scenes.Make<Animator>("Buka").gameObject, skif = logo.skif = Scenes.Make<Animator>("Skif").gameObject;
		GameObject komar = logo.komar = Scenes.Obj("Komar"), skip = logo.skipButton = Scenes.Obj("Skip");
		// All three logo objects start inactive, so the assertions only see what the logo clip
		// turns on.
		foreach (GameObject go in new[] { buka, skif, komar }) go.SetActive(false);
		AudioSource music = Scenes.Make<AudioSource>("MainMenu");
		music.clip = Scenes.Clip("Menu", 60);
		// With playOnAwake off, isPlaying can only become true when the logo sequence starts the
		// music.
		music.playOnAwake = false;
		logo.mainMenu = music.gameObject;
		// Timeline: the first logo is showing at 0.9 s and the second by 1.1 s. PlayNext jumps to
		// the third logo, which is still up 1.9 s later with no music. By 2.1 s the logos, the
		// skip button and the logo object are all off and the menu music plays.
		Engine.Run(0.9f);
		Assert.True(buka.activeSelf && !skif.activeSelf);
		Engine.Run(0.2f);
		Assert.True(skif.activeSelf && !buka.activeSelf);
		logo.PlayNext();
		Assert.True(komar.activeSelf && !skif.activeSelf);
		Engine.Run(1.9f);
		Assert.True(komar.activeSelf && !music.isPlaying);
		Engine.Run(0.2f);
		Assert.False(komar.activeSelf || skip.activeSelf || logo.gameObject.activeSelf);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void J5_IntroPlaysItsCutscenesThenGadukino()
	{
		Engine.RegisterAsset("p1-speech-EN", new TextAsset("{\"Kran.talk\": \"Petka: A crane!\"}"));
		Engine.RegisterScene("Intro", () =>
		{
			SubtitlesController subtitles = Scenes.Make<SubtitlesController>("Subtitles");
			subtitles.subtitlesObject = Scenes.Obj("SubtitlesFrame", subtitles.transform, false);
			subtitles.subtitlesText = subtitles.subtitlesObject.AddComponent<Text>();
			Scenes.Fill(Scenes.Make<OptionController>("Options"));
			IntroController intro = Scenes.Make<IntroController>("Intro");
			// PDom is listed twice, so the second entry checks that a cutscene can be spawned
			// again after its earlier copy was removed.
			intro.ScenesArray = new[] { "Intro/Kran", "Intro/PDom", "Intro/End", "Intro/SpriteEnd", "Intro/PDom" };
			intro.skipsButton = Scenes.Obj("SkipButton", null, false);
		});
		AudioClip none = null;
		// There are five Kran entries with sounds only at indexes 0 and 3. Kran.long lasts 30
		// seconds, so it is still playing when Skip is called.
		Cutscene<KranController>("Kran", Scenes.Clip("Kran.talk"), none, none, Scenes.Clip("Kran.long", 30), none);
		// There are sixteen PDom entries: PDom.first at index 0, thirteen nulls, PDom.second at
		// index 14 and a null at 15.
		Cutscene<PDomController>("PDom", new[] { Scenes.Clip("PDom.first") }.Concat(new AudioClip[13]).Concat(new[] { Scenes.Clip("PDom.second"), none }).ToArray());
		ScenesEnd end = Scenes.Make<ScenesEnd>("End");
		end.getEndanimation = Scenes.Make<Animator>("Anim", end.transform).gameObject;
		Engine.RegisterAsset("Intro/End", end.gameObject);
		ScenesEnd spriteEnd = Scenes.Make<ScenesEnd>("SpriteEnd");
		PackedSprite endSprite = Scenes.Make<PackedSprite>("Anim", spriteEnd.transform);
		// defaultAnim 1 with playAnimOnStart starts the 2-second "end" animation, which SpriteEnd
		// is expected to wait on before moving on.
		endSprite.animations = new[] { new SpriteAnimation("idle", 0.1f), new SpriteAnimation("end", 2) };
		endSprite.defaultAnim = 1;
		endSprite.playAnimOnStart = true;
		spriteEnd.getEndanimation = endSprite.gameObject;
		Engine.RegisterAsset("Intro/SpriteEnd", spriteEnd.gameObject);
		Engine.LoadScene("Intro");
		IntroController intro = Singleton<IntroController>.GetSingleton();
		SubtitlesController subtitles = Singleton<SubtitlesController>.GetSingleton();
		Assert.True(Engine.RunUntil(() => Find("Kran") != null, 1));
		Assert.Contains("Movie intro-EN.mp4 CancelOnInput", Log);
		Assert.True(PlayerPrefs.HasKey("IS_SHOW_INTRO"));
		Engine.Run(0.5f);
		AudioSource kran = Object.FindObjectOfType<KranController>().audio;
		Assert.Equal("Kran.talk", kran.clip.name);
		// While the talk line plays, the subtitle frame shows its text and the skip button stays
		// hidden. The button then appears within 2 seconds.
		Assert.True(subtitles.subtitlesObject.activeSelf && !intro.skipsButton.activeSelf);
		Assert.Equal("Petka: A crane!", subtitles.subtitlesText.text);
		Assert.True(Engine.RunUntil(() => intro.skipsButton.activeSelf, 2));
		Engine.Run(1);
		Assert.Equal("Kran.long", kran.clip.name);
		// Skip during Kran.long moves to PDom within a second and removes the Kran copy.
		intro.Skip();
		Assert.True(Engine.RunUntil(() => Find("PDom") != null, 1));
		Assert.Null(Find("Kran"));
		Engine.Step();
		Assert.Equal("PDom.first", Object.FindObjectOfType<PDomController>().audio.clip.name);
		Assert.True(Engine.RunUntil(() => Find("End") != null, 3));
		Assert.True(Engine.RunUntil(() => Find("SpriteEnd") != null, 3));
		// PDom is gone while the sprite end animation runs, and its second copy appears shortly
		// after.
		Engine.Run(1.9f);
		Assert.Null(Find("PDom"));
		Assert.True(Engine.RunUntil(() => Find("PDom") != null, 0.3f));
		Engine.Step();
		Assert.Equal("PDom.second", Object.FindObjectOfType<PDomController>().audio.clip.name);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Gadukino", 3));
		// The second run checks that NextPlayScenes advances manually, with each call replacing
		// the current cutscene.
		Engine.LoadScene("Intro");
		intro = Singleton<IntroController>.GetSingleton();
		Assert.True(Engine.RunUntil(() => Find("Kran") != null, 1));
		intro.NextPlayScenes();
		Assert.True(Engine.RunUntil(() => Find("PDom") != null, 1));
		intro.NextPlayScenes();
		Assert.True(Engine.RunUntil(() => Find("End") != null, 0.3f));
		Assert.Null(Find("PDom"));
		Assert.Empty(Engine.exceptions);
	}

	static SceneEndBBIntro BBCutscene(string name, bool petka)
	{
		// Each BB cutscene starts inactive with its Uhodit child off and is registered under
		// "BBIntro/" plus its name, the form used in ScenesArray.
		SceneEndBBIntro end = Scenes.Fill(Scenes.Make<SceneEndBBIntro>(name));
		end.isPetka = petka;
		end.Uhodit.SetActive(false);
		end.gameObject.SetActive(false);
		Engine.RegisterAsset("BBIntro/" + name, end.gameObject);
		return end;
	}

	[Fact]
	public void J6_BrightonBeachIntroPlaysFlightAndCutscenesThenBroadway()
	{
		Engine.RegisterScene("BrightonBeachIntro", () =>
		{
			if (Save == null) Scenes.Make<SaveGame>("SaveGame");
			Scenes.Fill(Scenes.Make<IntroControllerBB>("IntroBB")).ScenesArray = new[] { "BBIntro/BB1", "BBIntro/BB2" };
		});
		SceneEndBBIntro bb1 = BBCutscene("BB1", false);
		// With isTowAnimation set and towAnimation off, the test checks that towAnimation stays
		// off at 0.9 s and turns on within the next 0.2 s, around the end of the 1-second flight
		// animation.
		bb1.isTowAnimation = true;
		bb1.towAnimation.SetActive(false);
		bb1.checkSound.audio.clip = Scenes.Clip("BB1.sound", 2);
		PackedSprite flight = bb1.checkSound.GetComponent<PackedSprite>();
		flight.animations = new[] { new SpriteAnimation("flight", 1) };
		flight.playAnimOnStart = true;
		BBCutscene("BB2", true);
		Scenes.Location("Broadway", "BB");
		Engine.LoadScene("BrightonBeachIntro");
		IntroControllerBB intro = Singleton<IntroControllerBB>.GetSingleton();
		Engine.Step();
		// With EN the flight movie is logged as Hidden, while the RU run below logs it as
		// CancelOnInput.
		Assert.Contains("Movie perelet.mp4 Hidden", Log);
		Assert.Equal("Loading...", intro.LSText.text);
		Assert.True(Engine.RunUntil(() => Find("BB1") != null && Find("BB1").activeSelf, 1));
		SceneEndBBIntro shown = Find("BB1").GetComponent<SceneEndBBIntro>();
		Engine.Run(0.9f);
		Assert.False(shown.towAnimation.activeSelf);
		Assert.True(Engine.RunUntil(() => shown.towAnimation.activeSelf, 0.2f));
		Assert.True(Engine.RunUntil(() => Find("BB2") != null, 3));
		Assert.Null(Find("BB1"));
		// After BB2, the Broadway location spawns in the BrightonBeach scene within 6 seconds.
		Assert.True(Engine.RunUntil(() => Find("Broadway") != null, 6));
		Assert.Equal("BrightonBeach", Application.loadedLevelName);
		ImLoc.Lang = "RU";
		Engine.LoadScene("BrightonBeachIntro");
		Engine.Step();
		Assert.Contains("Movie perelet.mp4 CancelOnInput", Log);
		Assert.Equal("Загрузка...", Singleton<IntroControllerBB>.GetSingleton().LSText.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J7_StarMenuActionsIconsItemCaseAndPanels()
	{
		Engine.LoadScene("Gadukino");
		Engine.Step();
		UiZvezda star = Star;
		star.SetImageGetItem(InvItems.IdItem.Palka);
		// These are parallel arrays: action i must set states[i] and leave only icon icons[i]
		// active. Only Hand keeps the Palka item set above, and all the others reset it to
		// Default. Only SetDefaultState, the last action, leaves Zvezda active.
		Action[] actions = { star.Hand, star.Eyes, star.Talk, star.Use, star.Walk, star.Vich, star.SetDefaultState };
		ZvezdaState[] states = { ZvezdaState.Hand, ZvezdaState.Eyes, ZvezdaState.Talk, ZvezdaState.Use, ZvezdaState.Walk, ZvezdaState.Vich, ZvezdaState.Normal };
		int[] icons = { 3, 1, 2, 4, 5, 6, 0 };
		for (int i = 0; i < actions.Length; i++)
		{
			// Zvezda is reactivated on every pass because the actions before SetDefaultState turn
			// it off.
			star.Zvezda.SetActive(true);
			actions[i]();
			Assert.Equal(states[i], star.stateUI);
			Assert.Equal(new[] { icons[i] }, Enumerable.Range(0, 7).Where(n => star.AnimIcon[n].activeSelf));
			Assert.Equal(i == 0 ? InvItems.IdItem.Palka : InvItems.IdItem.Default, star.CurentIdItem);
			Assert.Equal(star.CurentIdItem.ToString(), star.animationItem.GetCurAnim().name);
			Assert.Equal(i == 6, star.Zvezda.activeSelf);
		}
		star.Case();
		ScrollWiew inventory = Object.FindObjectOfType<ScrollWiew>();
		inventory.butilka.SetActive(true);
		inventory.Shpric.SetActive(true);
		Engine.Run(0.2f);
		// Once Case opens the inventory, the two activated items are placed at the first two
		// positionList slots within 0.2 s.
		Assert.Equal(new[] { inventory.positionList[0], inventory.positionList[1] }, new[] { inventory.butilka, inventory.Shpric }.Select(s => s.transform.localPosition));
		Assert.Equal(ZvezdaState.Normal, star.stateUI);
		star.SetActiveZvezdaButton(false);
		star.ShowMap(true);
		star.ShowLoadingScreen(true);
		star.ShowEndStprite();
		Assert.True(!star.ZvezdaButton.activeSelf && star.map.activeSelf && star.loadingScreen.activeSelf && star.spriteEnd.activeSelf);
		star.DeleteSave();
		Assert.False(PlayerPrefs.HasKey("PlAYER_SATTING"));
		star.QuitGame();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void J8_AutosaveWritesSave1After120Seconds()
	{
		Scenes.Location("Hutor");
		Enter("Gadukino", "Hutor");
		// The autosave is expected within 125 simulated seconds. The Save_1 JSON holds the scene,
		// last location, Hutor_First and a non-empty DataSave.
		Assert.True(Engine.RunUntil(() => PlayerPrefs.HasKey("Save_1"), 125));
		JSONNode save = JSON.Parse(PlayerPrefs.GetString("Save_1"));
		Assert.Equal(new[] { "Gadukino", "Hutor", "true" }, new[] { save["Scene"].Value, save["LastLocation"].Value, save["Hutor_First"].Value });
		Assert.NotEmpty(save["DataSave"].Value);
		// After the autosave, the SaveGame1 indicator is inactive.
		Assert.False(Star.SaveGame1.activeSelf);
	}
}
