/*
 * Each test enters one Gadukino location through At, which builds the location and controller and
 * loads the scene. At lets a lambda rewire the controller's parts and the save before Enter. The
 * test then calls the controller's handlers directly and runs the engine with Until or Engine.Run,
 * checking clips, shown objects, flags and the log. Go moves on through the CheangeLocation
 * singleton, and Arrive waits for the new location's clone. A location built with no controller
 * can still be waited on as Transform, and L keeps the location last built so that the lambda can
 * reach its heroes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests : Play
{
	/// <summary>
	/// Set inside At before the lambda runs, so a lambda such as J28's can use L.petka and L.vich.
	/// </summary>
	Location L;
	/// <summary>
	/// J30 calls tempForItem on it after each pillar use.
	/// </summary>
	static AudioClipPlayer P { get { return Singleton<AudioClipPlayer>.GetSingleton(); } }
	static bool Is(string key) { return Save.gameInfo[key].AsBool; }
	/// <summary>
	/// Each sprite gets its own three-animation array.
	/// </summary>
	static void Anims(params PackedSprite[] s) { foreach (PackedSprite p in s) p.animations = new[] { new SpriteAnimation("a", 1), new SpriteAnimation("b", 1), new SpriteAnimation("c", 1) }; }
	/// <summary>
	/// Longer limit than BroadwayTests uses, and no exception check; tests check Engine.exceptions
	/// themselves at the end.
	/// </summary>
	static void Until(Func<bool> done) { Assert.True(Engine.RunUntil(done, 20)); }

	/// <summary>Builds the location with its controller, lets the test set the prefab and the save, and enters it.</summary>
	T At<T>(string name, Action<T> set = null) where T : Component, new()
	{
		T c = (L = Scenes.Location(name)).Add<T>();
		// The lambda runs after the scene loads and before Enter, so fields and flags it writes
		// are in place when the controller starts.
		Engine.LoadScene("Gadukino");
		set?.Invoke(c);
		return Enter("Gadukino", name).GetComponent<T>();
	}

	static T Go<T>(string name)
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString(name);
		return Arrive<T>(name);
	}

	static T Arrive<T>(string name)
	{
		// A loaded location is found by its clone name. Arrive<Transform> serves for locations
		// that have no controller, such as the bare Dung11 and Dung05.
		Assert.True(Engine.RunUntil(() => GameObject.Find(name + "(Clone)") != null, 5));
		Engine.Step();
		return GameObject.Find(name + "(Clone)").GetComponent<T>();
	}

	[Fact]
	public void J28_Dung03ButtonShakesCreditsEndQuit()
	{
		// The walk controllers are hidden and replaced by walkers on L's heroes. With Dung06 as
		// the previous location, the party starts at positionRight (x 5) with moveLoc2 shown.
		Dung03 d = At<Dung03>("Dung03", x => { x.positionRight = new Vector3(5, 0); x.playClick.gameObject.SetActive(false); x.gameObject.AddComponent<Animator>().enabled = false; x.petkaWalkC.gameObject.SetActive(false); x.vichWalkC.gameObject.SetActive(false); x.petkaWalkC = Walk(L.petka); x.vichWalkC = Walk(L.vich); Save.lastLoaction = "Dung06"; });
		Assert.True(d.transform.position.x == 5 && !d.moveLoc1.activeSelf && d.moveLoc2.activeSelf);
		d.UseButton();
		Until(() => d.isPlayanim);
		Assert.Equal("Dung03.vichTalk", Clip);
		Until(() => Application.quitRequested);
		Assert.True(d.GetComponent<Animator>().enabled && d.petkaWalkC.isNotWorck && Star.spriteEnd.activeSelf);
		// The Handheld stub writes the movie path to the log, so the English credits movie appears
		// in Log.
		Assert.Contains("Movie credits-EN.mp4", Log);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J29_Dung04AndDung08FirstTalkOnce()
	{
		// Dung08 is built before the test starts so that Go can load it.
		Scenes.Location("Dung08").Add<Dung08>();
		At<Dung04>("Dung04");
		Assert.Equal("Dung04.firstTalk", Clip);
		Talk();
		Go<Dung08>("Dung08");
		Assert.Equal("Dung08.firstTalk", Clip);
		Talk();
		// Second visits play no voice and leave both First_ flags false.
		Go<Dung04>("Dung04");
		Go<Dung08>("Dung08");
		Assert.False(Voice.isPlaying || Is("First_Dung04") || Is("First_Dung08"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J30_Dung05PillarsAltarToDung11AndVichChains()
	{
		Scenes.Location("Dung11");
		Dung05 d = At<Dung05>("Dung05", x => { foreach (GameObject g in new[] { x.stolbFire, x.stolbAir, x.stolbGround, x.stolbWater, x.altar, x.udarAnim, x.vistrilAnim, x.muha }) g.SetActive(false); x.pointToVistril.position = new Vector3(2, -2); });
		Assert.Equal("Dung05.firstSpechOnLocation", Clip);
		Talk();
		Assert.False(Is("Dung05_First_Zahod"));
		d.VichUsedUdar();
		Until(() => Star.stateUI == ZvezdaState.Vich);
		Assert.True(d.vich.gameObject.activeSelf && !d.udarAnim.activeSelf);
		d.VichUsedVistrel();
		Until(() => d.vistrilAnim.activeSelf);
		Assert.True(!d.muhaSGaykoy.activeSelf && Is("gMuha") && !Is("Plant_AltarMuhaSGaykoy") && !d.muha.activeSelf);
		Until(() => d.muha.activeSelf);
		Assert.True(d.vich.gameObject.activeSelf && !d.vistrilAnim.activeSelf);
		foreach (Action use in new Action[] { d.UseStolbFire, d.UseStolbAir, d.UseStolbGround, d.UseStolbWater })
		{
			use();
			P.tempForItem();
		}
		Assert.True(d.stolbFire.activeSelf && d.stolbWater.activeSelf && Is("Plant_StolbFire") && Is("Plant_StolbAir") && Is("Plant_StolbGround") && Is("Plant_StolbWoter"));
		Assert.False(Is("ChanLava") || Is("Samolet") || Is("Gorshock") || Is("Butilka") || Is("Deactivate_Laser"));
		d.UseStolbAltar();
		Assert.False(d.altar.activeSelf);
		Save.gameInfo.Add("Muha", "true");
		d.UseStolbAltar();
		Assert.Equal("Dung05.talkPlantMatrasick", Clip);
		Assert.True(d.altar.activeSelf && Is("Plant_AltarMatrasick"));
		Talk();
		Assert.True(Is("Deactivate_Laser"));
		Arrive<Transform>("Dung11");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J31_Dung06WheelThenGlassesSavedAndRestored()
	{
		Dung06 d = At<Dung06>("Dung06", x => { x.vichWalk.gameObject.SetActive(false); x.vichWalk = L.vich; foreach (GameObject g in new[] { x.Ochki, x.Rul, x.LaserNew, x.newground, x.AnimPlant.gameObject, x.AnimPlantSochki.gameObject, x.AnimUpVich.gameObject }) g.SetActive(false); Anims(x.AnimPlant, x.AnimPlantSochki, x.AnimUpVich); });
		Assert.True(Is("First_Dung06"));
		d.PlandSochku();
		// One second of walking brings Vich to x -3.
		Engine.Run(1);
		Assert.Equal(-3, d.vichWalk.transform.position.x);
		d.PlantRul();
		Assert.Equal("Dung06.WichTalkRul", Clip);
		Talk();
		Until(() => d.AnimPlant.gameObject.activeSelf);
		Assert.False(d.vichWalk.gameObject.activeSelf || d.Rul.activeSelf);
		Until(() => d.Rul.activeSelf);
		Assert.True(Is("Plant_Rul") && !Is("Rul") && d.vichWalk.gameObject.activeSelf);
		d.PlandSochku();
		Until(() => d.AnimUpVich.gameObject.activeSelf);
		Assert.True(d.LaserNew.activeSelf && !Is("Plant_Ochki"));
		Until(() => Is("Plant_Ochki"));
		Assert.True(!Is("COchki") && d.vichWalk.gameObject.activeSelf && !d.AnimUpVich.gameObject.activeSelf && d.newground.activeSelf);
		// On re-entry, the wheel, glasses and new ground come back from the saved flags, and the
		// old laser and ground stay hidden.
		d = Enter("Gadukino", "Dung06").GetComponent<Dung06>();
		Assert.True(d.Rul.activeSelf && d.Ochki.activeSelf && !d.LaserOld.activeSelf && d.newground.activeSelf && !d.OldGround.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J32_Dung10LeverDropOrBowlThenVichTakesLava()
	{
		Dung10C d = At<Dung10C>("Dung10", x => { foreach (GameObject g in new[] { x.ChanInHole, x.PolniyChan, x.animRichag.gameObject, x.animLKaplyaInHole.gameObject, x.animKaplyaNaberal.gameObject, x.vichAnim.gameObject }) g.SetActive(false); Anims(x.animRichag, x.animLKaplyaInHole, x.animKaplyaNaberal, x.vichAnim); });
		Assert.Equal("Dung10C.firstSpeech", Clip);
		Talk();
		d.UseRichag();
		Assert.Equal("Dung10C.petkaRubilnikspeech", Clip);
		Talk();
		Until(() => d.animLKaplyaInHole.gameObject.activeSelf);
		Until(() => Star.stateUI == ZvezdaState.Use);
		Assert.False(d.PolniyChan.activeSelf || d.animLKaplyaInHole.gameObject.activeSelf);
		d.ChanPlant();
		Assert.True(d.ChanInHole.activeSelf && Is("Chan_Plant") && !Is("Chan"));
		d.UseRichag();
		Talk();
		Until(() => d.PolniyChan.activeSelf);
		Assert.True(!d.ChanInHole.activeSelf && !Is("Chan_Plant") && Is("Chan_PlantPolniy") && d.petka.gameObject.activeSelf);
		d.VichTakeItem();
		Assert.Equal("Dung10C.vichTalkOnChan", Clip);
		Talk();
		Until(() => !d.PolniyChan.activeSelf);
		Until(() => Is("ChanLava"));
		Assert.True(!Is("Chan_PlantPolniy") && d.vich.gameObject.activeSelf && Star.stateUI == ZvezdaState.Vich);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J33_Dung11LaserOffToDung05ThenSpeechOnceAndDischarges()
	{
		// Dung05 is built bare as the place Go and Arrive move to.
		Scenes.Location("Dung05");
		Dung11 d = At<Dung11>("Dung11", x => { x.laserOFF.SetActive(false); x.animOffLaser.gameObject.SetActive(false); x.animOffLaser.playAnimOnStart = true; x.pointVich.position = new Vector3(1, 0); Anims(x.petkaAnim, x.vichAnim, x.animOffLaser); });
		Assert.True(d.laserON.activeSelf && !d.laserOFF.activeSelf && Clip == null);
		d.PetkaUseRazryad();
		Until(() => d.petkaAnim.gameObject.activeSelf);
		Until(() => Star.stateUI == ZvezdaState.Walk);
		d.VichUseRazryad();
		Until(() => Star.stateUI == ZvezdaState.Vich);
		Assert.True(d.vich.gameObject.activeSelf && d.petka.gameObject.activeSelf && !d.vichAnim.gameObject.activeSelf);
		// With Deactivate_Laser set, the next visit to Dung11 turns the laser off. The laser is
		// still on at 1.3 s, off with its animation by 1.8 s, and then the party moves to Dung05
		// and both laser flags clear.
		Save.gameInfo.Add("Deactivate_Laser", "true");
		Go<Transform>("Dung05");
		d = Go<Dung11>("Dung11");
		Assert.False(d.petka.gameObject.activeSelf);
		Engine.Run(1.3f);
		Assert.True(d.laserON.activeSelf);
		Engine.Run(0.5f);
		Assert.True(!d.laserON.activeSelf && d.animOffLaser.IsAnimating());
		Arrive<Transform>("Dung05");
		Assert.True(!Is("Deactivate_Laser") && !Is("Laser_System"));
		d = Go<Dung11>("Dung11");
		Assert.True(d.laserOFF.activeSelf && !d.laserON.activeSelf);
		Assert.Equal("Dung11.speechPosleAltarya", Clip);
		Talk();
		Go<Transform>("Dung05");
		Go<Transform>("Dung11");
		Assert.False(Voice.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J34_Dung12ButtonOpensDoorRestoredOnEntry()
	{
		Dung12 d = At<Dung12>("Dung12", x => { x.dver_open.SetActive(false); x.petkaAnim.gameObject.SetActive(false); x.doorAnim.gameObject.SetActive(false); Anims(x.petkaAnim, x.doorAnim); });
		Assert.Equal("Dung12.firstSpechOnLocation", Clip);
		Talk();
		d.UseButton();
		Assert.Equal("Dung12.useButton", Clip);
		Talk();
		Until(() => d.doorAnim.gameObject.activeSelf);
		Assert.True(!d.knopka.activeSelf && !d.dver_open.activeSelf && d.petka.gameObject.activeSelf);
		Until(() => d.dver_open.activeSelf);
		Assert.True(Is("Dun12_doorOpen") && Clip == "Dung12.lastSpeechUseButton");
		Talk();
		// On re-entry, the door comes back open from the Dun12_doorOpen flag, with no speech.
		d = Enter("Gadukino", "Dung12").GetComponent<Dung12>();
		Assert.True(d.dver_open.activeSelf && !d.knopka.activeSelf && !Voice.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J35_Dung13PortalAnalyticsThenBrightonBeachIntro()
	{
		Dung13 d = At<Dung13>("Dung13", x => { x.animPortal.SetActive(false); x.pointForPetka.position = new Vector3(2, 0); x.pointFotVich.position = new Vector3(1, 0); });
		d.PlantMuha();
		Until(() => d.animPortal.activeSelf);
		Assert.False(d.petka.gameObject.activeSelf || d.vich.gameObject.activeSelf || Star.loadingScreen.activeSelf);
		// Planting the fly hides both heroes and shows the portal, then loads BrightonBeachIntro
		// and logs the Part2 analytics event.
		Until(() => Application.loadedLevelName == "BrightonBeachIntro");
		Assert.Contains("Analytics event Part2 Unlocked", Log);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J36_PasekaFirstVisitTalksGlassesThenKuzmichGone()
	{
		// The glasses' take event gives Ochki and clears gOchki, and it has Petka follow to
		// pointTakeOchki.
		PasekaC p = At<PasekaC>("Paseka", x => { x.kuzmichBezOchkov.SetActive(false); x.pointToPetka.position = new Vector3(2, 0); x.pointToVich.position = new Vector3(1, 0); x.pointTakeOchki.position = new Vector3(0, 1); Anims(x.kuzmich); TakeItemEvent t = Scenes.Fill(x.takeOchkiEvent); t.keyGround = "gOchki"; t.keyCase = "Ochki"; t.followObject = x.petka; t.toPoint = x.pointTakeOchki; });
		Assert.False(p.petka.gameObject.activeSelf || p.vich.gameObject.activeSelf);
		Assert.Equal("PasekaC.firstSpeechKuzmich", Clip);
		Talk();
		Until(() => Clip == "PasekaC.firstSpeechKuzmich_Petka");
		Talk();
		p.TalkForKuzmich();
		Assert.Equal("PasekaC.baseFirstTalk", Clip);
		// Before First_Dung06, the label changes nothing. Once that flag is set, Kuzmich talks of
		// the dungeon and then asks for the formula.
		p.UsedEteketka();
		Assert.Equal("PasekaC.baseFirstTalk", Clip);
		Save.gameInfo.Add("First_Dung06", "true");
		p.TalkForKuzmich();
		Assert.Equal("PasekaC.dungeon06Talk", Clip);
		p.TalkForKuzmich();
		Assert.Equal("PasekaC.gdeFormula", Clip);
		Talk();
		p.UsedEteketka();
		Assert.Equal("PasekaC.daetOchki", Clip);
		Talk();
		Until(() => p.kuzmichBezOchkov.activeSelf);
		Assert.True(!p.kuzmichVochkah.activeSelf && !Is("Etiketka"));
		Until(() => Is("Ochki"));
		Assert.False(Is("gOchki"));
		Talk();
		// A later visit shows neither Kuzmich and plays kuzmichUshel.
		p = Enter("Gadukino", "Paseka").GetComponent<PasekaC>();
		Assert.False(p.kuzmichVochkah.activeSelf || p.kuzmichBezOchkov.activeSelf);
		Until(() => Clip == "PasekaC.kuzmichUshel");
		Assert.Empty(Engine.exceptions);
	}
}
