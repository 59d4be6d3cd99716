/*
 * Drives the BrightonBeach location scripts through their quest chains. Each test loads the scene,
 * presets save flags, builds a location with the component under test, enters it, and then fires
 * that component's handlers through a UniversalEvent. Between handler calls it writes the flags
 * that open the next branch, waits for the expected dialogue clips in order, and checks flags,
 * active objects and the log. Go records the component's type name in cls, which Ev and Says read,
 * so Go must run first in every test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LibertyTests : Play
{
	/// <summary>
	/// Type name of the component under test. Ev uses it as the event's class, and Says prefixes
	/// clip names with it, so it is only meaningful after Go has set it.
	/// </summary>
	static string cls;

	/// <summary>
	/// Builds n placeholder animations named a0 up to a(n-1). For example, A(3) gives a0, a1 and
	/// a2.
	/// </summary>
	static SpriteAnimation[] A(int n) { return Enumerable.Range(0, n).Select(i => new SpriteAnimation("a" + i, 1)).ToArray(); }
	/// <summary>
	/// Point with the given x at height -1. J44 reads Vich back at x 3 after pointFotVich was set
	/// with P(3).
	/// </summary>
	static Vector3 P(float x) { return new Vector3(x, -1); }
	static void Off(params Component[] cs) { foreach (Component c in cs) c.gameObject.SetActive(false); }
	static bool On(string key) { return Save.gameInfo[key].AsBool; }
	/// <summary>
	/// Writes each key as the string "true", which On later reads back through AsBool.
	/// </summary>
	static void Set(params string[] keys) { foreach (string k in keys) Save.gameInfo.Add(k, "true"); }

	/// <summary>
	/// Flags are written before the location is built and entered, so the script already sees them
	/// when it starts. The component handed to set is the one on the built location, but the return
	/// value is fetched from the entered "(Clone)" object, so later calls act on the live copy.
	/// </summary>
	static T Go<T>(string name, Action<Location, T> set, params string[] flags) where T : Component, new()
	{
		Engine.LoadScene("BrightonBeach");
		Set(flags);
		Location loc = Scenes.Location(name, "BB");
		set(loc, loc.Add<T>());
		cls = typeof(T).Name;
		return Enter("BrightonBeach", name).GetComponent<T>();
	}

	static T To<T>(string loc) where T : Component
	{
		// Switches location through the CheangeLocation singleton. It returns the component on the
		// new clone, so any reference taken before the switch goes stale.
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString(loc);
		return At(loc).GetComponent<T>();
	}

	static GameObject At(string loc)
	{
		// Waits up to 10 seconds for the clone to appear. The extra Step lets it run a frame
		// before the caller inspects it.
		Assert.True(Engine.RunUntil(() => GameObject.Find(loc + "(Clone)") != null, 10));
		Engine.Step();
		return GameObject.Find(loc + "(Clone)");
	}

	/// <summary>Calls the handler as a UniversalEvent in the current star state does.</summary>
	static void Ev(Component c, string method)
	{
		UniversalEvent e = Scenes.Make<UniversalEvent>("Event");
		e.classForEvent = cls;
		e.methodEvent = method;
		e.GObjectClass = c.gameObject;
		// Passes Star.stateUI as it is at call time. The handler therefore reacts as if the player
		// had used whichever star tool is currently selected.
		e.eventZvezda = Star.stateUI;
		e.CheckEvent();
	}

	static void Says(params string[] clips)
	{
		foreach (string s in clips)
		{
			// Clips must arrive in the order given. Each one is matched as cls.clip within 30
			// seconds, and Talk then waits for silence before the next one is expected. The clip
			// name is the assert message, so a failure names the missing line.
			Assert.True(Engine.RunUntil(() => Clip == cls + "." + s, 30), s);
			Talk();
		}
	}

	/// <summary>
	/// Same wait as Says uses, but with a 20-second limit and an arbitrary condition.
	/// </summary>
	static void Wait(Func<bool> cond) { Assert.True(Engine.RunUntil(cond, 20)); }

	[Fact]
	public void J43_SurgeonQuestPhoneChainAndEnding()
	{
		// Each TalkVrach call answers the flags set so far. Otdal, BilliVzyaliNaRabotu, Rubin,
		// FurmanovDelaemKoncert and KoncertGotov each move the surgeon to the next reply. The
		// ending logs EndGame, plays the outro movie and stores IS_SHOW_OUTRO.
		OperaciaC c = Go<OperaciaC>("Operacia", (l, x) =>
		{
			x.animAnasteziya.animations = A(2);
			x.Shtora.GetComponent<PackedSprite>().animations = x.TelefonAnim.GetComponent<PackedSprite>().animations = A(3);
			x.pointTelefon.position = P(2);
			x.pointVichShtora.position = P(3);
			Off(x.EndFrame.transform, x.animAnasteziya, x.Shtora.transform, x.PetkaTalkTelefon.transform);
		});
		// Registered so the ending can switch to Liberty, which At waits for near the end.
		Scenes.Location("Liberty", "BB");
		Says("FirstTalk");
		Ev(c, "TalkVrach");
		Says("NeddAnasteziya");
		Set("Otdal");
		Ev(c, "TalkVrach");
		Assert.True(c.animAnasteziya.IsAnimating() && !c.OldHirurg.activeSelf);
		Says("PrinesliAnaSteziyu");
		Ev(c, "TalkVrach");
		Says("NetOsistenta");
		Set("BilliVzyaliNaRabotu");
		Ev(c, "TalkVrach");
		Says("PrisheAsistent");
		Ev(c, "TalkVrach");
		Says("NetRubina");
		Set("Rubin");
		Ev(c, "TalkVrach");
		Says("Barter");
		Assert.True(c.animAnasteziya.IsAnimating());
		Says("PrinesliRubin");
		Ev(c, "TalkVrach");
		Says("BesPoruhitelya");
		Set("FurmanovDelaemKoncert");
		Ev(c, "TalkVrach");
		Says("PoruchitelFurmanov");
		Set("KoncertGotov");
		Ev(c, "TalkVrach");
		Says("OrganizaciyaKoncerta", "GarantiiFurm");
		Wait(() => c.TelefonAnim.activeSelf);
		Assert.True(c.Shtora.activeSelf && !c.vich.gameObject.activeSelf && c.petka.gameObject.activeSelf);
		Says("KoncertFurmanov");
		Assert.Contains("Analytics event EndGame Unlocked", Log);
		Assert.Contains("Movie outro-EN.mp4", Log);
		Assert.True(PlayerPrefs.HasKey("IS_SHOW_OUTRO"));
		Wait(() => c.EndFrame.activeSelf);
		// On arrival in Liberty, LastSpeechLiberty must be true. That is the flag J48 presets to
		// start the final talk.
		At("Liberty");
		Assert.True(On("LastSpeechLiberty"));
	}

	[Fact]
	public void J44_HeroesWalkToBilliAndHireHim()
	{
		// Entering WinAve alone opens Billi's door and plays FirstTalk with no handler call. Vich
		// ends at x 3.
		WinAveC c = Go<WinAveC>("WinAve", (l, x) =>
		{
			x.pointForPetka.position = P(2);
			x.pointFotVich.position = P(3);
			x.DorCloseAnim.animations = x.AnimBilli.animations = A(3);
			Off(x.DorOpen.transform);
		});
		Wait(() => c.DorOpen.activeSelf);
		Assert.True(c.AnimBilli.IsAnimating() && c.AnimBilli.audio.isPlaying && !c.DorCloseAnim.gameObject.activeSelf);
		Says("FirstTalk");
		Assert.Equal(3, c.vich.transform.position.x);
		Ev(c, "TalkBili");
		Says("BaseTalk");
		// With NeedAsistent set, TalkBili hires Billi and writes BilliVzyaliNaRabotu, the flag J43
		// presets to get PrisheAsistent.
		Set("NeedAsistent");
		Ev(c, "TalkBili");
		Says("Rabota");
		Assert.True(On("BilliVzyaliNaRabotu"));
		Ev(c, "TalkBili");
		Says("Poshli");
	}

	[Fact]
	public void J45_WooDooBookCoffeeSummoningToZakoulok()
	{
		Action<Location, WooDooC> set = (l, x) =>
		{
			x.wich = l.vich;
			x.pPoint.position = P(2);
			x.wPoint.position = P(3);
			x.animVzhalaKnigu.animations = x.animKofe.animations = x.krishna.animations = x.babaAstarl.animations = A(3);
			x.vizov.animations = A(5);
			Off(x.animVzhalaKnigu, x.animKofe, x.vizovKri.transform, x.krishna, x.babaAstarl);
		};
		// T is inferred from the Action's type, here WooDooC.
		Go("WooDoo", set);
		Scenes.Location("Zakoulok", "BB");
		// Before PoluchilPoderjku is set, each entry to WooDoo plays one talk and sends the heroes
		// to Zakoulok with the map open. The first entry plays FirstTalk and the second plays
		// NextTalk.
		Says("FirstTalk");
		At("Zakoulok");
		Assert.True(Star.map.activeSelf);
		To<Transform>("WooDoo");
		Says("NextTalk");
		At("Zakoulok");
		Set("PoluchilPoderjku");
		WooDooC c = To<WooDooC>("WooDoo");
		Ev(c, "TalkWooDoo");
		Says("GetVooDooBoock");
		Ev(c, "TalkWooDoo");
		Says("NeMogutNayti");
		Set("VooDooBoock");
		Ev(c, "TalkWooDoo");
		Says("PrinesliKnigu");
		Assert.True(c.animVzhalaKnigu.IsAnimating() && !c.baba.gameObject.activeSelf);
		Wait(() => c.baba.gameObject.activeSelf);
		Ev(c, "TalkWooDoo");
		Says("KofeNet");
		Set("Cofe");
		Ev(c, "TalkWooDoo");
		Says("PrinesliKofe");
		Assert.True(c.animKofe.IsAnimating());
		Says("kayfTalk");
		Wait(() => c.vizovKri.activeSelf);
		Says("TalkKri");
		Assert.True(c.krishna.IsAnimating());
		Says("KrishnaUhselTalk");
		At("Zakoulok");
		Assert.True(Star.map.activeSelf);
		// The previous c belongs to the location clone that was left, so the component is fetched
		// again after re-entering.
		c = To<WooDooC>("WooDoo");
		Ev(c, "TalkWooDoo");
		Says("LastSpeech");
	}

	[Fact]
	public void J46_TrampTradesTheStoneForWhisky()
	{
		ZakoulokC c = Go<ZakoulokC>("Zakoulok", (l, x) =>
		{
			x.pPoint.position = P(2);
			x.obmenAnim.animations = A(1);
			Off(x.obmenAnim);
		});
		Ev(c, "TalkBomj");
		Says("FirstTalkBomj");
		Ev(c, "TalkBomj");
		Says("GetQuestTalkBomj");
		Assert.True(On("NeedViskiForBomj"));
		Ev(c, "TalkBomj");
		Says("Sushnyak");
		// ObmenViski trades the drink for the stone. It sets BomjOtdalKamen and Rubin and clears
		// Viski, and that Rubin flag is what J43 presets before Barter.
		Ev(c, "ObmenViski");
		Says("Obmen");
		Assert.True(On("BomjOtdalKamen") && On("Rubin") && !On("Viski"));
		Assert.True(c.obmenAnim.IsAnimating() && !c.petka.gameObject.activeSelf && !c.bomjOld.activeSelf);
		Wait(() => c.bomjNew.activeSelf && c.petka.gameObject.activeSelf);
		Ev(c, "TalkBomj");
		Says("Uhodite");
	}

	[Fact]
	public void J47_TelescopeAndMiteksBookSwap()
	{
		kunstBoxC c = Go<kunstBoxC>("KunstBox", (l, x) =>
		{
			x.pointToTeleskop.position = P(2);
			x.animPetka.animations = x.BuddaBase.animations = A(3);
			Off(x.animPetka, x.BuddaFirst, x.BuddaBase, x.cosmos.transform, x.marckBoock.transform);
			// The book on the ground is a TakeItemEvent. After the swap it has been destroyed, and
			// its keys show it moved to the case: VooDooBoock is true and gVooDooBoock is false.
			TakeItemEvent t = Scenes.Fill(x.voodooBoock, l);
			t.keyCase = "VooDooBoock";
			t.keyGround = "gVooDooBoock";
			t.followObject = l.petka;
			t.toPoint.position = P(1.1f);
		});
		Says("FirstTalk");
		Wait(() => c.animPetka.gameObject.activeSelf && !c.petka.gameObject.activeSelf);
		Wait(() => c.BuddaFirst.gameObject.activeSelf && c.cosmos.activeSelf);
		Wait(() => c.BuddaBase.gameObject.activeSelf);
		Wait(() => c.petka.gameObject.activeSelf && !c.cosmos.activeSelf);
		Ev(c, "GoToBaseTeleskop");
		Says("PosmotrimTalkPetka");
		Wait(() => c.BuddaBase.gameObject.activeSelf && !c.BuddaFirst.gameObject.activeSelf);
		Says("PosleTeleskopa");
		Ev(c, "MitekTalk");
		Says("BaseTalkMitek");
		Set("GetVooDooBoock");
		Ev(c, "MitekTalk");
		Says("GetVoodoBoock");
		Ev(c, "MitekTakeBoock");
		// Without UsedBoock, MitekTakeBoock only plays NeDadimShpric and does not swap.
		Says("NeDadimShpric");
		Set("UsedBoock");
		Ev(c, "MitekTakeBoock");
		Wait(() => c.marckBoock.activeSelf);
		Assert.True(On("PlantMarkBoock") && On("VooDooBoock") && !On("gVooDooBoock") && c.voodooBoock == null);
	}

	[Fact]
	public void J48_LastTalkEndScreenAndQuit()
	{
		// With LastSpeechLiberty preset, Liberty shows gPetka and gVich instead of the usual
		// heroes and goes straight into LastTalk.
		LibertyC c = Go<LibertyC>("Liberty", (l, x) => Off(x.gPetka.transform, x.gVich.transform, x.endScreen.transform), "LastSpeechLiberty");
		Assert.True(!c.petka.activeSelf && !c.vich.activeSelf && c.gPetka.activeSelf && c.gVich.activeSelf);
		Says("LastTalk");
		Wait(() => c.endScreen.activeSelf);
		// Quit must come between 3.8 and 4.1 seconds after the end screen was first seen. No quit
		// is requested at 3.8 seconds, and one is requested 0.3 seconds later.
		Engine.Run(3.8f);
		Assert.False(Application.quitRequested);
		Engine.Run(0.3f);
		Assert.True(Application.quitRequested);
	}
}
