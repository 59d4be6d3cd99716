/*
 * Exercises the shared game systems rather than single locations. It covers star tools and taps,
 * walking with depth and scale, exits, map and location switching, dialogue with subtitles,
 * per-state object reactions, item taking, the inventory, save slots and music. Each test builds
 * the scene data it needs, enters Hutor or another location, and drives the systems through taps,
 * star calls and frame runs. Most tests end by asserting that no engine exception occurred. The
 * helpers find heroes by object name, so they expect exactly one active object named Petka or
 * Vich.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Play
{
	/// <summary>
	/// Found by name through GameObject.Find, which only returns active objects. Lookups fail once
	/// the hero is hidden.
	/// </summary>
	static PathFollower Hero(string name) { return GameObject.Find(name).GetComponent<PathFollower>(); }
	static Vector2 At(string name) { return GameObject.Find(name).transform.position; }
	/// <summary>
	/// Builds a component under the location root, fills it, tags it "Used" and gives it a
	/// collider. A Tap at its position can then reach it, as the Well taps at (6, 1) do.
	/// </summary>
	static T Used<T>(Location loc, string name, Vector3 at) where T : Component, new()
	{
		T t = Scenes.Fill(Scenes.Make<T>(name, loc.root.transform, at), loc);
		t.tag = "Used";
		t.gameObject.AddComponent<Collider2D>();
		return t;
	}

	[Fact]
	public void J9_TapsTalkWalkHideAndSkip()
	{
		Location loc = Scenes.Location("Hutor");
		SimpleTalk well = Used<SimpleTalk>(loc, "Well", new Vector3(6, 1));
		well.gameObject.AddComponent<PoinOnUsedObject>().WalkPoint = Scenes.Make<Transform>("WellPoint", well.transform, new Vector3(5, -3));
		Enter("Gadukino", "Hutor");
		Vector2 petka = At("Petka"), vich = At("Vich");
		// The selected star tool decides what a tap means. Eyes leaves both heroes in place, Vich
		// moves only Vich, and Walk moves Petka.
		Star.Eyes();
		Tap(new Vector2(3, -1));
		Engine.Run(0.5f);
		Assert.Equal(petka, At("Petka"));
		Star.Vich();
		Tap(new Vector2(3, -1));
		Engine.Run(0.2f);
		Assert.Equal(petka, At("Petka"));
		Assert.NotEqual(vich, At("Vich"));
		Hero("Vich").Finish = () => { };
		Star.Walk();
		Tap(new Vector2(3, 3));
		Engine.Run(0.2f);
		// Compares the old position with the new one and stores the new one in the same
		// expression, so the following Talk check can confirm that Petka then stays put.
		Assert.NotEqual(petka, petka = At("Petka"));
		Star.Talk();
		Tap(new Vector2(6, 1));
		Engine.Run(0.2f);
		Assert.Equal("SimpleTalk.talk", Clip);
		Assert.Equal(petka, At("Petka"));
		// While the Talk tap plays SimpleTalk.talk, Vich keeps walking to the earlier tap point
		// (3, -1).
		Assert.True(Engine.RunUntil(() => At("Vich").Equals(new Vector2(3, -1)), 2));
		Assert.True(Voice.isPlaying);
		Star.ShowZveda(true);
		// A tap far from everything with the star shown closes the star and stops the speech.
		Tap(new Vector2(30, 30));
		Assert.False(Star.Zvezda.activeSelf);
		Assert.False(Voice.isPlaying);
		Star.Walk();
		// Walk on an object with PoinOnUsedObject plays SimpleTalk.walk. Both heroes then end on
		// its WalkPoint (5, -3).
		Tap(new Vector2(6, 1));
		Assert.Equal("SimpleTalk.walk", Clip);
		Talk();
		Engine.Run(3);
		Assert.Equal(new Vector2(5, -3), At("Petka"));
		Assert.Equal(new Vector2(5, -3), At("Vich"));
		GameObject back = Scenes.Make<Collider2D>("CaseBack", Star.CaseOpen.transform, new Vector3(0, 20)).gameObject;
		back.tag = "UI";
		Star.Case();
		Star.ShowZveda(true);
		// A tap away from the UI-tagged CaseBack leaves the star open. A tap on CaseBack at (0,
		// 20) closes both the star and the case.
		Tap(new Vector2(0, 30));
		Assert.True(Star.Zvezda.activeSelf);
		Tap(new Vector2(0, 20));
		Assert.False(Star.Zvezda.activeSelf || Star.CaseOpen.activeSelf);
		Singleton<ScrollWiew>.GetSingleton().SkipFrame.AddComponent<Collider2D>();
		Star.Case();
		Singleton<ScrollWiew>.GetSingleton().FakeUseItem();
		Engine.Step();
		// With a fake item speech running, a tap on SkipFrame hides it and stops the case audio.
		Tap(new Vector2(0, 0));
		Assert.False(Singleton<ScrollWiew>.GetSingleton().SkipFrame.activeSelf);
		Assert.False(Singleton<ScrollWiew>.GetSingleton().audio.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J10_WalkersFollowAtSpeedWithDepthScaleAndAnimation()
	{
		Scenes.Location("Hutor");
		Enter("Gadukino", "Hutor");
		PathFollower petka = Hero("Petka"), vich = Hero("Vich");
		MoveAnimationChar walk = Walk(petka);
		vich.isSacaleObject = true;
		Engine.Step();
		// With isSacaleObject set, Vich's scale follows its position. It is 0.7 here and 0.2 once
		// Vich reaches (4, 3).
		Assert.Equal(0.7f, vich.transform.localScale.x, 3);
		// Depth follows height. Petka starts at y -2 with z -7 and ends at y 3 with z -2, so in
		// both cases z is y minus 5.
		Assert.Equal(-7, petka.transform.position.z, 3);
		int n = 0;
		petka.Finish = () => n++;
		petka.GoToPoint(new Vector3(4, 3));
		vich.GoToPoint(new Vector3(4, -2));
		Engine.Run(0.5f);
		// Petka covers 2.5 units in 0.5 seconds, which is 5 units per second. Vich's x advances
		// 0.7 × 2.5 = 1.75 from -3 over the same time, matching its 0.7 scale.
		Assert.Equal(2.5f, Vector2.Distance(petka.transform.position, new Vector2(-2, -2)), 2);
		Assert.Equal(-3 + 0.7f * 2.5f, vich.transform.position.x, 2);
		// Walking up and to the right uses walk sprite "3", while walking left later uses "8". The
		// main sprite stays hidden only while the walk is shown.
		Assert.Equal("3", walk.animWalkSprite.GetComponent<PackedSprite>().GetCurAnim().name);
		Assert.False(walk.hideMainSprite.activeSelf);
		Engine.Run(1.5f);
		Assert.Equal(new Vector3(4, 3, -2), petka.transform.position);
		Assert.True(walk.hideMainSprite.activeSelf);
		petka.GoToPoint(new Vector3(0, 3));
		vich.GoToPoint(new Vector3(4, 3));
		Engine.Run(0.2f);
		Assert.Equal("8", walk.animWalkSprite.GetComponent<PackedSprite>().GetCurAnim().name);
		Engine.Run(1);
		// Two moves have completed but n is 1, so the callback is assigned again before the next
		// completion is counted.
		Assert.Equal(1, n);
		petka.Finish = () => n++;
		petka.GoToPoint(new Vector3(-4, 3));
		Engine.Run(0.2f);
		// StopFollow freezes Petka where it is. With waitEndMove true, a new GoToPoint is ignored
		// and Finish is not called.
		petka.StopFollow();
		Vector3 stop = petka.transform.position;
		Engine.Run(1);
		Assert.Equal(stop, petka.transform.position);
		petka.waitEndMove = true;
		petka.GoToPoint(new Vector3(4, 3));
		Engine.Run(1);
		Assert.Equal(stop, petka.transform.position);
		Assert.Equal(1, n);
		petka.waitEndMove = false;
		petka.speed = 0.15f;
		// A 0.05-unit move at speed 0.15 still completes and fires Finish, raising n to 2.
		petka.GoToPoint(stop + new Vector3(0.05f, 0));
		Engine.Run(1);
		Assert.Equal(2, n);
		Assert.Equal(0.2f, vich.transform.localScale.x, 3);
		Mover mover = Scenes.Make<Mover>("Mover");
		Input.keys.Add(KeyCode.W);
		Input.keys.Add(KeyCode.A);
		// W and A held for one second move the Mover 5 units up and 5 left. S and D for another
		// second bring it back to the origin.
		Engine.Run(1);
		Assert.Equal(-5, mover.transform.position.x, 3);
		Assert.Equal(5, mover.transform.position.y, 3);
		Input.keys.Clear();
		Input.keys.Add(KeyCode.S);
		Input.keys.Add(KeyCode.D);
		Engine.Run(1);
		Assert.Equal(0, mover.transform.position.magnitude, 3);
	}

	[Fact]
	public void J11_PetkaOnAnExitSwitchesOrOpensTheMap()
	{
		Location hutor = Scenes.Location("Hutor");
		hutor.Exit("Lenin", new Vector3(8, -3));
		hutor.Exit("Map", new Vector3(-8, -3));
		Scenes.Location("Lenin");
		Enter("Gadukino", "Hutor");
		Star.Walk();
		// Reaching the Map exit opens the map but keeps Hutor loaded. Reaching the Lenin exit
		// replaces Hutor with Lenin within 8 seconds.
		Tap(new Vector2(-8, -3));
		Assert.True(Engine.RunUntil(() => Star.map.activeSelf, 5));
		Assert.NotNull(GameObject.Find("Hutor(Clone)"));
		Tap(new Vector2(8, -3));
		Assert.True(Engine.RunUntil(() => GameObject.Find("Lenin(Clone)") != null, 8));
		Assert.Null(GameObject.Find("Hutor(Clone)"));
	}

	[Fact]
	public void J12_LocationsSwitchPlaceHeroesAndScroll()
	{
		Scenes.Location("Hutor");
		Location lenin = Scenes.Location("Lenin");
		lenin.Add<DefaultC>();
		// The spawn entry for arrivals from Hutor places Petka at (7, 1) and Vich at (6, 1). The
		// asserts after the switch check exactly these points.
		lenin.spawns.ArrayPosition = new[] { new SendCharacterPosition.SendPosInfo { locationName = "Hutor", petka = lenin.petka, vich = lenin.vich,
			petkaPoint = Scenes.Make<Transform>("P", lenin.root.transform, new Vector3(7, 1)), vichPoint = Scenes.Make<Transform>("V", lenin.root.transform, new Vector3(6, 1)) } };
		NavigationControler nav = lenin.Add<NavigationControler>();
		nav.navigationMesh = new[] { Scenes.Obj("MeshA", nav.transform), Scenes.Obj("MeshB", nav.transform, false) };
		MoveLocation scroll = Scenes.Make<MoveLocation>("Scroll", lenin.root.transform, new Vector3(3, 1));
		scroll.gameObject.AddComponent<Collider2D>().isTrigger = true;
		scroll.Location = lenin.root;
		scroll.NextMoveLocation = Scenes.Obj("NextScroll", lenin.root.transform, false);
		scroll.petkaAnimWalk = Walk(lenin.petka);
		scroll.vichAnimWalk = Walk(lenin.vich);
		scroll.Xpos = -5;
		scroll.speed = 10;
		Scenes.Fill(scroll, lenin);
		Enter("Gadukino", "Hutor");
		GameObject old = GameObject.Find("Hutor(Clone)");
		MapGadukinoController map = Scenes.Make<MapGadukinoController>("Buttons", Star.map.transform);
		map.buttonArray = new[] { Scenes.Obj("ToHutor", map.transform), Scenes.Obj("ToLenin", map.transform) };
		map.speed = 0.5f;
		map.buttonArray[1].AddComponent<MapWalk>().location = "Lenin";
		Star.ShowMap(true);
		// Map buttons appear in turn. At 0.5 seconds only the first is shown, and by 1 second the
		// second is too.
		Engine.Run(0.5f);
		Assert.Equal(new[] { true, false }, map.buttonArray.Select(b => b.activeSelf));
		Engine.Run(0.5f);
		Assert.True(map.buttonArray[1].activeSelf);
		Star.Case();
		// MapWalk shows the loading screen and closes the case before the switch.
		// Save.lastLoaction then records Hutor as the place left.
		map.buttonArray[1].GetComponent<MapWalk>().GoToLocation();
		Engine.Step();
		Assert.True(Star.loadingScreen.activeSelf);
		Assert.False(Star.CaseOpen.activeSelf);
		Assert.True(Engine.RunUntil(() => GameObject.Find("Lenin(Clone)") != null, 2));
		Engine.Step();
		Assert.True(old == null);
		Assert.Equal("Hutor", Save.lastLoaction);
		Assert.Equal(new Vector2(7, 1), At("Petka"));
		Assert.Equal(new Vector2(6, 1), At("Vich"));
		// Changing the navigation mesh leaves only the named mesh active. MeshA can no longer be
		// found.
		Singleton<NavigationControler>.GetSingleton().ChangeNavigationMesh("MeshB");
		Assert.True(GameObject.Find("MeshA") == null && GameObject.Find("MeshB") != null);
		// Walking into the Scroll trigger at (3, 1) moves the Lenin root to x -5 and shows
		// NextScroll. It also removes the trigger and sets the star state to Walk.
		Hero("Petka").GoToPoint(new Vector3(0, 1));
		Assert.True(Engine.RunUntil(() => GameObject.Find("NextScroll") != null, 5));
		Assert.Equal(-5, GameObject.Find("Lenin(Clone)").transform.position.x);
		Assert.Null(GameObject.Find("Scroll"));
		Assert.Equal(ZvezdaState.Walk, Star.stateUI);
		Scenes.Location("Broadway", "BB");
		Enter("BrightonBeach", "Broadway");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J13_DialoguePlaysInTurnWithTalkAnimationAndSubtitles()
	{
		// Subtitle text is looked up by clip name in the English speech asset, so clip A shows
		// "Petka: one" and clip C shows "Vich: three".
		Engine.RegisterAsset("p1-speech-EN", new TextAsset("{\"A\": \"Petka: one\", \"B\": \"..\", \"C\": \"Vich: three\"}"));
		Scenes.Location("Hutor");
		Enter("Gadukino", "Hutor");
		AudioClipPlayer player = Singleton<AudioClipPlayer>.GetSingleton();
		SubtitlesController subtitles = Singleton<SubtitlesController>.GetSingleton();
		PackedSprite speaker = Scenes.Speaker("Speaker");
		int n = 0;
		player.tempForItem = () => n++;
		player.PlayClicp(Scenes.Lines(speaker, "A", "B", "C"));
		// While lines play, the skip frame and subtitles are shown and the UI menu is hidden. The
		// speaker runs its "talk" animation.
		Assert.True(player.SkipWrame.activeSelf && subtitles.subtitlesObject.activeSelf);
		Assert.False(player.UIMenu.activeSelf);
		Assert.Equal("Petka: one", subtitles.subtitlesText.text);
		Engine.Run(0.7f);
		Assert.Equal("A", Clip);
		Assert.True(speaker.IsAnimating());
		Assert.Equal("talk", speaker.GetCurAnim().name);
		Engine.Run(0.4f);
		Assert.Equal("B", Clip);
		// Stopping the current clip skips ahead to the next line, here from B to C.
		player.StopPlayClip();
		Engine.Step();
		Assert.Equal("C", Clip);
		Assert.Equal("Vich: three", subtitles.subtitlesText.text);
		Talk();
		Engine.Step();
		Assert.False(player.SkipWrame.activeSelf || subtitles.subtitlesObject.activeSelf);
		Assert.True(player.UIMenu.activeSelf);
		Assert.Equal("idle", speaker.GetCurAnim().name);
		// Once the lines finish, the speaker returns to "idle", the menu comes back, and
		// tempForItem has run once. It stays at 1 after the later SimpleTalk lines.
		Assert.Equal(1, n);
		SimpleTalk talker = Scenes.Make<SimpleTalk>("Talker");
		Scenes.Fill(talker).talk = Scenes.Lines(speaker, "D", "E");
		Engine.Step();
		Star.Talk();
		talker.Play();
		Assert.Equal("D", Clip);
		Engine.Run(1.1f);
		Assert.Equal("E", Clip);
		Talk();
		Assert.Equal(1, n);
		SimpleTalkClip.STClip[] last = Scenes.Lines(speaker, "F");
		last[0].isPlayNextClip = true;
		// A last line marked isPlayNextClip still ends with the UI menu restored within 3 seconds.
		player.PlayClicp(last);
		Assert.True(Engine.RunUntil(() => player.UIMenu.activeSelf, 3));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J14_ObjectsAnswerPerStateItemAndFlag()
	{
		Location loc = Scenes.Location("Hutor");
		HutorC hutor = loc.Add<HutorC>();
		hutor.juravalKey = "Hutor_Juravl";
		hutor.kolodecKey = "Hutor_Kolodec";
		hutor.palkaKey = "Palka";
		hutor.MoveToPointPetka.transform.position = new Vector3(4, 0);
		Engine.RegisterAsset(hutor.pathAnimSpusck = "Gadukino/Spusck", hutor.tempAnim);
		Scenes.Location("Dung00");
		Enter("Gadukino", "Hutor");
		hutor = Object.FindObjectOfType<HutorC>();
		PackedSprite speaker = Scenes.Speaker("Speaker");
		SimpleTalk thing = Scenes.Fill(Scenes.Make<SimpleTalk>("Thing"));
		thing.talk = Scenes.Lines(speaker, "T1").Concat(Scenes.Lines(speaker, "T2")).ToArray();
		Scenes.Fill(thing.gameObject.AddComponent<TakeItemEvent>());
		thing.gameObject.AddComponent<EventAction>().EventActionObject = hutor.gameObject;
		thing.gameObject.AddComponent<TalkItemOnObject>().clipHandObjects = new[] { new TalkItemOnObject.ClipUseObject { itemUse = new[] { InvItems.IdItem.Rul, InvItems.IdItem.Palka }, clipOnUse = Scenes.Lines(speaker, "P1").Concat(Scenes.Lines(speaker, "P2")).ToArray() } };
		UniversalEvent end = thing.gameObject.AddComponent<UniversalEvent>(), menu = thing.gameObject.AddComponent<UniversalEvent>();
		end.classForEvent = menu.classForEvent = "UiZvezda";
		end.GObjectClass = menu.GObjectClass = Star.gameObject;
		end.methodEvent = "ShowEndStprite";
		end.eventZvezda = ZvezdaState.Use;
		menu.methodEvent = "ShowMenuZvezda";
		menu.eventZvezda = ZvezdaState.Hand;
		menu.isItem = true;
		menu.IdItm = InvItems.IdItem.Rul;
		SimpleTalk well = Scenes.Fill(Scenes.Make<SimpleTalk>("Well"));
		EventAction down = well.gameObject.AddComponent<EventAction>();
		down.EventActionObject = hutor.gameObject;
		down.InKolodec = true;
		down.UiZvezdaState = ZvezdaState.Walk;
		Engine.Step();
		// Plays the object with the current star tool and returns the clip it started.
		System.Func<string> play = () => { thing.Play(); return Clip; };
		Star.Eyes();
		Assert.Equal("SimpleTalk.eyes", play());
		Star.Talk();
		// Talk cycles through the object's lines and wraps around: T1, T2, then T1 again.
		Assert.Equal(new[] { "T1", "T2", "T1" }, new[] { play(), play(), play() });
		Assert.False(Star.spriteEnd.activeSelf);
		Star.Use();
		Assert.Equal("SimpleTalk.use", play());
		Assert.True(Star.spriteEnd.activeSelf);
		Star.spriteEnd.SetActive(false);
		// With the Use event's isDisable set, Use no longer shows the end sprite.
		end.isDisable = true;
		play();
		Assert.False(Star.spriteEnd.activeSelf);
		Star.Hand();
		// Hand without an item goes to TakeItemEvent's firstSpeech and switches the star state to
		// Normal.
		Assert.Equal("TakeItemEvent.firstSpeech", play());
		Assert.Equal(ZvezdaState.Normal, Star.stateUI);
		Star.Hand();
		Star.SetImageGetItem(InvItems.IdItem.Rul);
		// With the Rul item, the object plays P1 and the star stays open. The hutor EventAction
		// has set Hutor_Juravl.
		Assert.Equal("P1", play());
		Assert.True(Star.Zvezda.activeSelf);
		Assert.True(Save.gameInfo["Hutor_Juravl"].AsBool);
		Star.SetImageGetItem(InvItems.IdItem.Palka);
		// Using Palka plays P2 and writes Hutor_Juravl as "False". It hides juraval and shows
		// kolodecIn.
		Assert.Equal("P2", play());
		Assert.True(Star.Zvezda.activeSelf);
		Assert.Equal("False", Save.gameInfo["Hutor_Juravl"].Value);
		Assert.False(hutor.juraval.activeSelf);
		Assert.True(hutor.kolodecIn.activeSelf);
		Star.Use();
		// The well's descent action is bound to the Walk state. Under Use, Petka stays at (-2,
		// -2), and only the Walk call leads to Dung00.
		well.Play();
		Assert.Equal(new Vector2(-2, -2), At("Petka"));
		Star.Walk();
		well.Play();
		Assert.True(Engine.RunUntil(() => GameObject.Find("Petka") == null, 5));
		Assert.True(Engine.RunUntil(() => GameObject.Find("Dung00(Clone)") != null, 5));
		CompareShow flag = Scenes.Make<CompareShow>("Flag"), inverted = Scenes.Make<CompareShow>("Inverted"), once = Scenes.Make<CompareShow>("Once");
		flag.key = inverted.key = "Hutor_Kolodec";
		inverted.inversion = true;
		once.key = "First_Paseka";
		once.saveFirstShow = true;
		foreach (CompareShow c in new[] { flag, inverted, once }) c.target = Scenes.Obj("Target", null, c == flag);
		Engine.Step();
		// Hutor_Kolodec is false at this point, so the plain CompareShow hides its target and the
		// inverted one shows its own. The saveFirstShow one shows its target the first time only
		// and hides it after being re-enabled.
		Assert.Equal(new[] { false, true, true }, new[] { flag, inverted, once }.Select(c => c.target.activeSelf));
		once.gameObject.SetActive(false);
		once.gameObject.SetActive(true);
		Assert.False(once.target.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J15_TakingAnItemRunsTheWholeChain()
	{
		Location loc = Scenes.Location("Hutor");
		SimpleTalk mattress = Used<SimpleTalk>(loc, "Mattress", new Vector3(4, 0));
		TakeItemEvent take = Scenes.Fill(mattress.gameObject.AddComponent<TakeItemEvent>(), loc);
		take.followObject = loc.petka;
		take.toPoint.position = new Vector3(2, -2);
		take.lastSpeech = Scenes.Lines(Scenes.Speaker("PetkaTalk", loc.petka.transform), "Last");
		take.keyCase = "Matrasick";
		take.keyGround = "gMatrasik";
		Enter("Gadukino", "Hutor");
		int ended = 0;
		take = Object.FindObjectOfType<TakeItemEvent>();
		take.ActionEnd = () => ended++;
		// Taken before the chain starts, so it can be checked while the take animation is running.
		GameObject anim = take.TakeGroundAnim[0].sprite;
		Star.Hand();
		// A Hand tap plays firstSpeech and hides the star button. After that speech, Petka walks
		// to toPoint (2, -2) and TakeGroundAnim plays with the default animation hidden.
		Tap(new Vector2(4, 0));
		Assert.Equal("TakeItemEvent.firstSpeech", Clip);
		Assert.False(Star.ZvezdaButton.activeSelf);
		Talk();
		Assert.True(Engine.RunUntil(() => Clip == "TakeItemEvent.TakeGroundAnim", 3));
		Assert.Equal(new Vector2(2, -2), At("Petka"));
		Assert.True(anim.activeSelf);
		Assert.False(take.hideDefaultAnim.activeSelf);
		Talk();
		Engine.Step();
		Assert.Equal("Last", Clip);
		Assert.Null(GameObject.Find("Mattress"));
		// After the last line, the object is gone, the case key is "true" and the ground key is
		// "false". ActionEnd has run once, and the Hand state and star button are restored.
		Assert.Equal(("true", "false"), (Save.gameInfo["Matrasick"].Value, Save.gameInfo["gMatrasik"].Value));
		Assert.Equal(1, ended);
		Assert.Equal(ZvezdaState.Hand, Star.stateUI);
		Assert.True(Star.ZvezdaButton.activeSelf);
		Talk();
		Assert.Equal(1, ended);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J16_InventoryLaysOutUsesTakesShowsAndCombines()
	{
		Scenes.Location("Hutor");
		Enter("Gadukino", "Hutor");
		Star.CaseOpen.SetActive(true);
		ScrollWiew case_ = Singleton<ScrollWiew>.GetSingleton();
		AudioSource speech = case_.audio;
		InventarItem label = case_.Etiketka.AddComponent<InventarItem>();
		label.ID = InvItems.IdItem.Etiketka;
		label.textEN = "A label";
		label.textRU = "Etiketka";
		label.GetComponent<UnityEngine.UI.Image>().sprite = new Sprite("label");
		label.EyesWiew = Scenes.Obj("Info", null, false);
		ItemInfoOnInventar info = Scenes.Fill(label.EyesWiew.AddComponent<ItemInfoOnInventar>());
		foreach (GameObject item in new[] { case_.butilka, case_.Etiketka, case_.Shpric }) item.SetActive(true);
		Star.Case();
		Engine.Run(0.2f);
		// Visible items are laid out 2 units apart from x 0 in the order Etiketka, butilka,
		// Shpric, regardless of the order they were activated.
		Assert.Equal(new[] { 0f, 2, 4 }, new[] { case_.Etiketka, case_.butilka, case_.Shpric }.Select(i => i.transform.localPosition.x));
		Star.Use();
		// Using the label three times under Use alternates between two fake speeches and wraps:
		// FakeSpeech1, FakeSpeech2, FakeSpeech1.
		string[] heard = Enumerable.Range(0, 3).Select(i => { label.UseItem(); return speech.clip.name; }).ToArray();
		Assert.Equal(new[] { "FakeSpeech1", "FakeSpeech2", "FakeSpeech1" }, heard);
		Assert.True(case_.SkipFrame.activeSelf && speech.isPlaying);
		case_.StopSpeech();
		// After StopSpeech, using these three ids starts no speech.
		foreach (InvItems.IdItem id in new[] { InvItems.IdItem.ButilkaSetiketkoy, InvItems.IdItem.ZOchki, InvItems.IdItem.Book }) case_.UseItem(id);
		Assert.False(speech.isPlaying);
		Star.Hand();
		label.UseItem();
		// Hand selects the item and switches the star's item animation to the item's name.
		Assert.Equal(InvItems.IdItem.Etiketka, Star.CurentIdItem);
		Assert.Equal("Etiketka", Star.animationItem.GetCurAnim().name);
		Star.Eyes();
		label.UseItem();
		Assert.True(label.EyesWiew.activeSelf);
		Assert.Equal("A label", info.textInfo.text);
		Assert.Equal("label", info.iconInfo.sprite.name);
		// The info text is read on each use, so a language change shows up on the next Eyes use.
		ImLoc.Lang = "RU";
		label.UseItem();
		Assert.Equal("Etiketka", info.textInfo.text);
		case_.ButilkaSetiketkoy.SetActive(true);
		case_.Etiketka.SetActive(false);
		// Splitting the labelled bottle shows the bottle and the label and hides the pair. The
		// save keys follow: ButilkaSEtiketkoy false, Butilka and Etiketka true.
		case_.UsedBankaSEtiketkoy();
		Assert.Equal("ScrollWiew.BankaTalk", Clip);
		Assert.Equal(new[] { false, true, true }, new[] { case_.ButilkaSetiketkoy, case_.Etiketka, case_.butilka }.Select(i => i.activeSelf));
		Assert.Equal("false true true", string.Join(" ", new[] { "ButilkaSEtiketkoy", "Butilka", "Etiketka" }.Select(k => Save.gameInfo[k].Value)));
		Talk();
		case_.ZOchki.SetActive(true);
		case_.UsedZochki();
		Assert.Equal("ScrollWiew.ZochkiTalk", Clip);
		Assert.False(case_.ZOchki.activeSelf);
		Assert.True(case_.Sochki.activeSelf);
		Assert.Equal("false true", Save.gameInfo["Ochki"].Value + " " + Save.gameInfo["COchki"].Value);
		Talk();
		case_.Shpric.SetActive(false);
		// Outside the Use state the book does nothing. Under Use it plays KnigaUse, gives Shpric
		// and sets UsedBoock, and a second use plays nothing.
		case_.UsedBoock();
		Assert.NotEqual("ScrollWiew.KnigaUse", Clip);
		Star.Use();
		case_.UsedBoock();
		Assert.Equal("ScrollWiew.KnigaUse", Clip);
		Assert.True(case_.Shpric.activeSelf);
		Assert.Equal("true true", Save.gameInfo["Shpric"].Value + " " + Save.gameInfo["UsedBoock"].Value);
		Talk();
		case_.UsedBoock();
		Assert.False(Voice.isPlaying);
		Engine.Run(0.2f);
		// After the changes, Sochki and Shpric take the slots at x 4 and 6.
		Assert.Equal(new[] { 4f, 6 }, new[] { case_.Sochki, case_.Shpric }.Select(i => i.transform.localPosition.x));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J17_SlotSavesShowsAndLoadsHereOrInAnotherScene()
	{
		Scenes.Location("Hutor");
		Scenes.Location("Lenin");
		Scenes.Location("Broadway", "BB");
		Enter("Gadukino", "Hutor");
		Star.SaveGame1.SetActive(true);
		SaveButton slot = Object.FindObjectOfType<SaveButton>();
		// Saving writes a JSON record under Save_1. It holds the scene, last location, flags and a
		// save date.
		slot.SaveGameInfo();
		SimpleJSON.JSONNode saved = SimpleJSON.JSON.Parse(PlayerPrefs.GetString("Save_1"));
		Assert.Equal("Gadukino Hutor true", saved["Scene"].Value + " " + saved["LastLocation"].Value + " " + saved["Hutor_First"].Value);
		Star.SaveGame1.SetActive(false);
		Assert.False(slot.locationIcon.gameObject.activeSelf);
		// The slot refreshes when re-enabled. It shows the saved date and an icon animation named
		// after the saved location.
		Star.SaveGame1.SetActive(true);
		Assert.Equal(saved["DataSave"].Value, slot.date.text);
		Assert.NotEmpty(slot.date.text);
		Assert.True(slot.locationIcon.gameObject.activeSelf);
		Assert.Equal("Hutor", slot.locationIcon.GetCurAnim().name);
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Lenin");
		Assert.True(Engine.RunUntil(() => GameObject.Find("Lenin(Clone)") != null, 2));
		Save.gameInfo.Add("Hutor_First", "false");
		// Loading in the same scene switches back to Hutor and restores Hutor_First to true from
		// the slot.
		slot.LoadInGameLevel();
		Assert.True(Star.loadingScreen.activeSelf);
		Assert.True(Engine.RunUntil(() => GameObject.Find("Hutor(Clone)") != null, 2));
		Assert.True(Save.gameInfo["Hutor_First"].AsBool);
		Save.gameInfo.Add("Hutor_First", "false");
		Enter("BrightonBeach", "Broadway");
		Star.SaveGame1.SetActive(true);
		// Loading from BrightonBeach switches the whole scene back to Gadukino before restoring
		// the flags.
		Object.FindObjectOfType<SaveButton>().LoadInGameLevel();
		Assert.True(Engine.RunUntil(() => GameObject.Find("Hutor(Clone)") != null, 2));
		Assert.Equal("Gadukino", Application.loadedLevelName);
		Assert.True(Save.gameInfo["Hutor_First"].AsBool);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J18_MusicStartsKeepsItsClipAndStops()
	{
		Enter("Gadukino");
		AudioSource music = Singleton<MusicController>.GetSingleton().audio;
		AudioClip song = Scenes.Clip("Song", 1);
		Scenes.Make<PlayMusic>("Music1").clip = song;
		// A PlayMusic with a clip starts that song within 0.6 seconds.
		Engine.Run(0.6f);
		Assert.True(music.isPlaying && music.clip == song);
		Scenes.Make<PlayMusic>("Music2").clip = song;
		// A second PlayMusic with the same clip stops the music within 0.5 seconds, and a third
		// starts it again.
		Engine.Run(0.5f);
		Assert.False(music.isPlaying);
		Scenes.Make<PlayMusic>("Music3").clip = song;
		Engine.Step();
		Assert.True(music.isPlaying);
		// A PlayMusic without a clip stops the music on the next frame.
		Scenes.Make<PlayMusic>("Silence");
		Engine.Step();
		Assert.False(music.isPlaying);
		Assert.Empty(Engine.exceptions);
	}
}
