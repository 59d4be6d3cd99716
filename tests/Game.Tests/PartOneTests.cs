/*
 * Checks the Gadukino location scripts one at a time. Each test builds a location, adds the script
 * with its keys and points, enters with In (which can preset flags), then calls the script's
 * public methods. It asserts on clips, save keys, hero positions, the star button and which
 * objects are active. Most tests re-enter the location several times, and each In reloads the
 * scene so the previous component is replaced. Save keys carry across these entries, which is how
 * re-entries are made to show the state left by earlier steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartOneTests : Play
{
	/// <summary>
	/// Keys are set to "true" after the scene loads but before the location is entered, so the
	/// script reads them on its first frame.
	/// </summary>
	static T In<T>(string loc, params string[] keys) where T : Component
	{
		Engine.LoadScene("Gadukino");
		foreach (string k in keys) Save.gameInfo.Add(k, "true");
		return Enter("Gadukino", loc).GetComponent<T>();
	}
	/// <summary>
	/// Waits up to 30 seconds, then also fails if the engine has recorded any exception along the
	/// way.
	/// </summary>
	static void Until(Func<bool> f) { Assert.True(Engine.RunUntil(f, 30)); Assert.Empty(Engine.exceptions); }
	static void To(string loc) { Until(() => GameObject.Find(loc + "(Clone)") != null); }
	/// <summary>
	/// Raw string value, compared exactly. Scripts write both "false" and "False", and the asserts
	/// keep that case.
	/// </summary>
	static string Key(string k) { return Save.gameInfo[k].Value; }
	/// <summary>
	/// One digit per object, 1 for active and 0 for inactive, in argument order. For example,
	/// "0101" means only the second and fourth objects are active.
	/// </summary>
	static string On(params GameObject[] g) { return string.Concat(g.Select(o => o.activeSelf ? 1 : 0)); }
	/// <summary>
	/// Drops z so positions compare in 2D. For example, Petka's depth of -7 is ignored.
	/// </summary>
	static Vector2 At(Component c) { return c.transform.position; }
	static bool Button { get { return Star.ZvezdaButton.activeSelf; } }
	/// <summary>
	/// Creates an object with a two-second clip, registers it under "Gadukino/" plus the name, and
	/// returns that path for a script's prefab-path field. The 2 matches the at-least-two-second
	/// waits asserted in J19 and J20.
	/// </summary>
	static string Sound(string name)
	{
		GameObject g = Scenes.Obj(name);
		g.AddComponent<AudioSource>().clip = Scenes.Clip(name, 2);
		Engine.RegisterAsset("Gadukino/" + name, g);
		return "Gadukino/" + name;
	}
	static void Off(params GameObject[] g) { foreach (GameObject o in g) o.SetActive(false); }

	[Fact]
	public void J19_HutorSpeechSweepDescentThenDung00()
	{
		Location l = Scenes.Location("Hutor");
		HutorC c = l.Add<HutorC>();
		c.keyFirstEvent = "Hutor_First"; c.juravalKey = "Hutor_Juravl"; c.kolodecKey = "Hutor_Kolodec"; c.palkaKey = "Palka";
		c.firstPosPetka.position = new Vector3(1, -2);
		c.MoveToPointPetka.transform.position = new Vector3(4, -1);
		Off(c.juravalSPalkoy, c.kolodecIn);
		c.pathAnimSpusck = Sound("Spusck");
		Scenes.Location("Dung00");
		// First entry plays firstSpeech, puts Petka on firstPosPetka and writes Hutor_First as
		// "false".
		c = In<HutorC>("Hutor");
		Until(() => Clip == "HutorC.firstSpeech");
		Assert.Equal(At(c.firstPosPetka), At(Singleton<CharacterMoveControler>.GetSingleton().petka));
		Assert.Equal("false", Key("Hutor_First"));
		// With gPalka false, PalkaOnJuravl writes "False" to the juravl, kolodec and Palka keys.
		// It then shows juravalSPalkoy and kolodecIn.
		Save.gameInfo.Add("gPalka", "false");
		c = In<HutorC>("Hutor");
		c.PalkaOnJuravl();
		Assert.Equal("FalseFalseFalse", Key("Hutor_Juravl") + Key("Hutor_Kolodec") + Key("Palka"));
		Assert.Equal("0101", On(c.juraval, c.juravalSPalkoy, c.kolodec, c.kolodecIn));
		// Taken before the descent because the descent deactivates Petka, and its position is
		// still checked afterwards.
		PathFollower p = Singleton<CharacterMoveControler>.GetSingleton().petka.GetComponent<PathFollower>();
		// The first descent hides the star button, walks Petka to (4, -1), spawns Spusck and hides
		// Petka. About two seconds later it switches to Dung00 with the button back.
		c.InKolodec();
		Assert.False(Button);
		Until(() => GameObject.Find("Spusck(Clone)") != null);
		Assert.Equal(new Vector2(4, -1), At(p));
		Assert.False(p.gameObject.activeSelf);
		double t = Time.time;
		To("Dung00");
		Assert.True(Time.time - t >= 2 && Button);
		c = In<HutorC>("Hutor");
		// A second descent goes to Dung00 without spawning Spusck. Presetting Hutor_FirstInKolodec
		// to true at the next entry brings the animation back.
		c.InKolodec();
		To("Dung00");
		Assert.Null(GameObject.Find("Spusck(Clone)"));
		c = In<HutorC>("Hutor", "gPalka", "Hutor_FirstInKolodec");
		c.PalkaOnJuravl();
		c.InKolodec();
		Until(() => GameObject.Find("Spusck(Clone)") != null);
	}

	[Fact]
	public void J20_LeninCutsceneOnceThenHoleToBanya()
	{
		Location l = Scenes.Location("Lenin");
		LeninC c = l.Add<LeninC>();
		c.keyFirstEvent = "Lenin_First"; c.GangBangPatchPrefab = Sound("GangBang"); c.petkaWalk = l.petka;
		c.pointToDirka.position = new Vector3(3, -1);
		Scenes.Location("Banya");
		// First visit spawns GangBang, writes Lenin_First as "false", and keeps petkaWalk and the
		// button hidden until the cutscene ends at least two seconds in.
		c = In<LeninC>("Lenin");
		Until(() => GameObject.Find("GangBang(Clone)") != null);
		Assert.Equal("false", Key("Lenin_First"));
		Assert.Equal("00", On(c.petkaWalk.gameObject, Star.ZvezdaButton));
		Until(() => c.petkaWalk.gameObject.activeSelf);
		Assert.True(Time.time >= 2 && Button);
		c = In<LeninC>("Lenin");
		Engine.Step();
		Assert.Null(GameObject.Find("GangBang(Clone)"));
		// EyesDirka walks petkaWalk to (3, -1), plays petkaTalk, then switches to Banya.
		c.EyesDirka();
		Until(() => Clip == "LeninC.petkaTalk");
		Assert.Equal(new Vector2(3, -1), At(c.petkaWalk));
		To("Banya");
	}

	[Fact]
	public void J21_BanyaPlaysItsLoopThenLenin()
	{
		Scenes.Location("Banya").Add<BunyC>().anim.SetActive(false);
		Scenes.Location("Lenin");
		In<BunyC>("Banya");
		// Banya hides the button and stays at least 0.9 seconds before switching to Lenin, where
		// the button returns.
		Assert.False(Button);
		Engine.Run(0.9f);
		Assert.Null(GameObject.Find("Lenin(Clone)"));
		To("Lenin");
		Assert.True(Button);
	}

	[Fact]
	public void J22_FurmanovSpeechThenDynamite()
	{
		Location l = Scenes.Location("FurmHouse");
		FurmHouseC c = l.Add<FurmHouseC>();
		c.keyFirstEvent = "FurmHouse_First"; c.keyDinamitEvent = "FurmHouse_Dinamit";
		c.firstPosPetka.position = new Vector3(1, -2);
		UniversalEvent e = Scenes.Fill(c.furmanDlyaDinamita.AddComponent<UniversalEvent>());
		e.isDisable = true; e.GObjectClass = l.root; e.classForEvent = "FurmHouseC"; e.methodEvent = "GettingDynamit"; e.eventZvezda = ZvezdaState.Hand;
		Scenes.Fill(c.furmanDlyaDinamita.AddComponent<SimpleTalk>());
		TakeItemEvent d = Scenes.Fill(c.dynamit, l);
		d.followObject = l.petka; d.keyGround = "gDynamit"; d.keyCase = "Dynamit";
		// With FurmHouse_Dinamit preset, entry plays firstSpeech at once and leaves the SimpleTalk
		// talk list empty. Firing the Hand event afterwards hands over the dynamite.
		c = In<FurmHouseC>("FurmHouse", "FurmHouse_Dinamit");
		Assert.Equal("FurmHouseC.firstSpeech", Clip);
		Assert.Equal(At(c.firstPosPetka), At(Singleton<CharacterMoveControler>.GetSingleton().petka));
		Assert.Equal("false", Key("FurmHouse_First"));
		Assert.Empty(c.furmanDlyaDinamita.GetComponent<SimpleTalk>().talk);
		Assert.Equal("10", On(c.furmanDlyaDinamita, c.furmanovPosleDinamita));
		Talk();
		Star.Hand();
		c.furmanDlyaDinamita.GetComponent<UniversalEvent>().CheckEvent();
		// GettingDynamit clears FurmHouse_Dinamit, hides this Furmanov, sets Dynamit and shows
		// furmanovPosleDinamita.
		Assert.Equal("false", Key("FurmHouse_Dinamit"));
		Until(() => !c.furmanDlyaDinamita.activeSelf);
		Assert.Equal("true", Key("Dynamit"));
		Assert.True(c.furmanovPosleDinamita.activeSelf);
	}

	[Fact]
	public void J23_SvalkaWireStatesAndPlanting()
	{
		SvalkaC c = Scenes.Location("Svalka").Add<SvalkaC>();
		c.keyDinamitFumanov = "Svalka_PlantProvod"; c.keyPlantProvod = "Svalka_SetProvod";
		Off(c.ActivetedProvod, c.PlantProvod);
		c = In<SvalkaC>("Svalka");
		// Without flags only oldProvod shows. With Svalka_PlantProvod and Provod preset, only
		// ActivetedProvod shows.
		Assert.Equal("100", On(c.oldProvod, c.ActivetedProvod, c.PlantProvod));
		c = In<SvalkaC>("Svalka", "Svalka_PlantProvod", "Provod");
		Assert.Equal("010", On(c.oldProvod, c.ActivetedProvod, c.PlantProvod));
		// SetProvod shows PlantProvod, sets Svalka_SetProvod and clears Provod. Re-entry without
		// presets keeps "001" because the key persists.
		c.SetProvod();
		Assert.Equal("001", On(c.oldProvod, c.ActivetedProvod, c.PlantProvod));
		Assert.Equal("truefalse", Key("Svalka_SetProvod") + Key("Provod"));
		c = In<SvalkaC>("Svalka");
		Assert.Equal("001", On(c.oldProvod, c.ActivetedProvod, c.PlantProvod));
	}

	[Fact]
	public void J24_PetkaOpensTheDoorTakesTheMattressAndClosesIt()
	{
		Location l = Scenes.Location("Dom_Petki_2");
		Dom_Petki_2C c = l.Add<Dom_Petki_2C>();
		c.keyDorState = "DomPetki_Dor"; c.followObject = l.petka;
		c.toPoint.position = new Vector3(3, -1); c.closeDorPoint.position = new Vector3(1, -1);
		Off(c.dorOpen, c.dorDown, c.PetkaAnim);
		c = In<Dom_Petki_2C>("Dom_Petki_2");
		PathFollower p = c.followObject;
		// DomPetki_Dor holds a stage number as a string. With it unset the door is closed ("100"),
		// "1" means open, and "2" means the door is closed again with dorDown shown.
		Assert.Equal("100", On(c.dorClose, c.dorOpen, c.dorDown));
		// Walking to the door hides the button. Petka reaches (3, -1) and openDorClip plays, then
		// the key becomes "1".
		c.FalowToDor();
		Assert.False(Button);
		Until(() => Clip == "Dom_Petki_2C.openDorClip");
		Assert.Equal(new Vector2(3, -1), At(p));
		Assert.Equal("00", On(c.dorClose, c.hideAnimDefPetka));
		Talk();
		Assert.Equal("1", Key("DomPetki_Dor"));
		Assert.True(Button);
		Assert.Equal("0101", On(c.dorClose, c.dorOpen, c.dorDown, c.hideAnimDefPetka));
		c.TakeMatrasick();
		// TakeMatrasick does nothing visible for a whole second. The close sequence only starts
		// once gMatrasik is "false", which is written on the next line.
		Engine.Run(1);
		Assert.NotEqual("Dom_Petki_2C.CloseDorClip", Clip);
		Save.gameInfo.Add("gMatrasik", "false");
		Until(() => Clip == "Dom_Petki_2C.CloseDorClip");
		Assert.Equal(new Vector2(1, -1), At(p));
		Assert.Equal("01", On(c.dorOpen, c.PetkaAnim));
		Talk();
		Assert.Equal("2", Key("DomPetki_Dor"));
		Assert.Equal("00110", On(c.dorClose, c.dorOpen, c.dorDown, c.hideAnimDefPetka, c.PetkaAnim));
		Assert.True(Button);
		c = In<Dom_Petki_2C>("Dom_Petki_2");
		Assert.Equal("001", On(c.dorClose, c.dorOpen, c.dorDown));
		Save.gameInfo.Add("DomPetki_Dor", "1");
		c = In<Dom_Petki_2C>("Dom_Petki_2");
		Assert.Equal("010", On(c.dorClose, c.dorOpen, c.dorDown));
	}

	[Fact]
	public void J25_TramsorfatorSwitchThenDischarge()
	{
		Location l = Scenes.Location("Tramsorfator");
		TramsorfatorC c = l.Add<TramsorfatorC>();
		c.Wich = l.vich;
		c.pointWich.position = new Vector3(3, -1); c.pintPetka.position = new Vector3(5, -1);
		Off(c.WichAnim, c.AnimPetka, c.rubilnikDown, c.animTalkVich, c.AnimRazryad);
		Scenes.Location("Dung02_1"); Scenes.Location("Dung00");
		c = In<TramsorfatorC>("Tramsorfator");
		// After firstTalk the wire is disabled and the button hidden. Vich goes to (3, -1) and
		// Petka to (5, -1) before the switch is pulled and lastTalk plays.
		c.FirstSpechProvod();
		Assert.Equal("TramsorfatorC.firstTalk", Clip);
		Talk();
		Assert.True(c.provod.isDisable);
		Assert.False(Button);
		Until(() => c.AnimPetka.activeSelf);
		Assert.Equal(new Vector2(3, -1), At(c.Wich));
		Assert.Equal(new Vector2(5, -1), At(c.Petka));
		Assert.Equal("0001", On(c.provod.gameObject, c.oldProvod, c.rubilnikUp, c.WichAnim));
		Until(() => Clip == "TramsorfatorC.lastTalk");
		Assert.Equal("1101", On(c.Petka.gameObject, c.rubilnikDown, c.AnimPetka, c.animTalkVich));
		// The switch sequence ends in Dung02_1 with PlayVrivDinamita set to true.
		To("Dung02_1");
		Assert.Equal("true", Key("PlayVrivDinamita"));
		c = In<TramsorfatorC>("Tramsorfator");
		// With PlayVrivDinamita set, both heroes are hidden and only the discharge animation
		// shows. Dung00 follows after more than 0.8 seconds.
		Assert.Equal("001", On(c.Petka.gameObject, c.Wich.gameObject, c.AnimRazryad.gameObject));
		Engine.Run(0.8f);
		Assert.Null(GameObject.Find("Dung00(Clone)"));
		To("Dung00");
	}

	[Fact]
	public void J26_Dung00FirstVisitBoardAndExplosionChain()
	{
		Location l = Scenes.Location("Dung00");
		Dung00С c = l.Add<Dung00С>();
		c.keyFirstEvent = "Dung00_First"; c.keyDoska = "Dung00_Doska"; c.petkaH = l.petka.gameObject; c.vichH = l.vich.gameObject;
		c.firstPosPetka.position = new Vector3(1, -2); c.pVrivPetka.position = new Vector3(4, -1);
		c.vichKiy.animations = c.vichPetkuPodnyal.animations = new[] { new SpriteAnimation("a", 1), new SpriteAnimation("b", 1), new SpriteAnimation("c", 1) };
		Off(c.sharFirst, c.petkaUbeg.gameObject, c.vichspusk.gameObject, c.petkaTalk.gameObject, c.vichTalk.gameObject,
			c.vichKiy.gameObject, c.vichPetkuPodnyal.gameObject, c.inDangeNew, c.animVzriv);
		c = In<Dung00С>("Dung00");
		Assert.Equal("Dung00С.firstSpeech", Clip);
		Assert.Equal(At(c.firstPosPetka), At(c.petkaH.transform));
		Assert.Equal("false", Key("Dung00_First"));
		Assert.Equal("10", On(c.blockGround, c.doska));
		Talk();
		// ActivatedDoska swaps blockGround for the board, sets Dung00_Doska and clears Doska.
		c.ActivatedDoska();
		Assert.Equal("01", On(c.blockGround, c.doska));
		Assert.Equal("truefalse", Key("Dung00_Doska") + Key("Doska"));
		// With PlayVrivDinamita preset, the explosion chain runs in a fixed order. Petka runs off,
		// Vich climbs down, then petkaPodKamnem plays, then Vich's two lifting animations follow,
		// then LastSpeechVzriv plays.
		c = In<Dung00С>("Dung00", "PlayVrivDinamita");
		Assert.Equal("01010", On(c.blockGround, c.doska, c.inDangeOld, c.animVzriv, c.petkaH));
		Assert.False(Button);
		Until(() => c.petkaUbeg.gameObject.activeSelf);
		Until(() => c.vichspusk.gameObject.activeSelf);
		Until(() => Clip == "Dung00С.petkaPodKamnem");
		Assert.Equal("0011", On(c.petkaUbeg.gameObject, c.vichspusk.gameObject, c.petkaTalk.gameObject, c.vichTalk.gameObject));
		Until(() => c.vichKiy.gameObject.activeSelf);
		Until(() => c.vichPetkuPodnyal.gameObject.activeSelf);
		Until(() => Clip == "Dung00С.LastSpeechVzriv");
		Assert.Equal(new Vector2(4, -1), At(c.petkaH.transform));
		Assert.True(c.petkaH.activeSelf);
		Talk();
		// The chain ends with Petka at (4, -1) and OpenDunge2 set. PlayVrivDinamita is cleared and
		// the new dungeon entrance and button are shown.
		Assert.Equal("truefalse", Key("OpenDunge2") + Key("PlayVrivDinamita"));
		Assert.True(c.inDangeNew.activeSelf && Button);
	}

	[Fact]
	public void J27_Dung02_1KeysDynamiteAndInsertion()
	{
		Dung02_1C c = Scenes.Location("Dung02_1").Add<Dung02_1C>();
		c.keyDinamitEvent = "FurmHouse_Dinamit"; c.keyPlantDinamit = "Dung02_1_Dinamit";
		Off(c.dinamit, c.animPetkaVstavlayet);
		Scenes.Location("Tramsorfator");
		c = In<Dung02_1C>("Dung02_1");
		// Neither key was preset, so entering Dung02_1 itself writes FurmHouse_Dinamit and
		// Svalka_PlantProvod as true.
		Assert.Equal("truetrue", Key("FurmHouse_Dinamit") + Key("Svalka_PlantProvod"));
		Assert.False(c.dinamit.activeSelf);
		c.PlantDinamit();
		Assert.True(c.dinamit.activeSelf);
		Assert.Equal("truefalse", Key("Dung02_1_Dinamit") + Key("Dynamit"));
		// With PlayVrivDinamita, both heroes hide, the insertion animation plays, and the location
		// moves on to Tramsorfator.
		c = In<Dung02_1C>("Dung02_1", "PlayVrivDinamita");
		Assert.Equal("001", On(c.petka, c.vich, c.animPetkaVstavlayet));
		To("Tramsorfator");
	}
}
