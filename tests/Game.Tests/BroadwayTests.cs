/*
 * Each test builds one location with Scenes.Location, adds its controller and sets the points,
 * sprite animations and hidden parts that the controller reads. In then enters the location from a
 * fresh BrightonBeach scene with a chosen previous location and flags. The test drives the
 * controller by firing handlers through Ev or Talks, or by moving a hero. It checks the clip
 * heard, the objects shown and the flags in Save.gameInfo. Flags written by one step stay in the
 * save for the steps after it, so the order of the Talks steps inside a test matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Part two's Broadway quarter (BB): each location's controller from its start, its handlers called
// as the objects' events call them.
public class BroadwayTests : Play
{
	/// <summary>
	/// A leading "!" stores the flag as "false" under the name without it; any other flag is stored
	/// as "true". For example, F("!ShopFirst", "Ograbili") gives ShopFirst=false and Ograbili=true.
	/// Talks drops empty entries, so f[0] never sees an empty string from there.
	/// </summary>
	static void F(params string[] flags)
	{
		foreach (string f in flags) Save.gameInfo.Add(f.TrimStart('!'), f[0] == '!' ? "false" : "true");
	}

	/// <summary>
	/// The flags are written after the scene loads and before Enter, so they are in the save when
	/// the controller starts. A null from makes an arrival with no previous location.
	/// </summary>
	static GameObject In(Location loc, string from = null, params string[] flags)
	{
		Engine.LoadScene("BrightonBeach");
		Save.lastLoaction = from;
		F(flags);
		return Enter("BrightonBeach", loc.root.name);
	}

	/// <summary>
	/// The event carries the class and method names, the target object and the current
	/// Star.stateUI, and CheckEvent then runs the handler.
	/// </summary>
	static void Ev(GameObject go, string cls, string method)
	{
		UniversalEvent e = Scenes.Make<UniversalEvent>("Event");
		e.classForEvent = cls;
		e.methodEvent = method;
		e.GObjectClass = go;
		e.eventZvezda = Star.stateUI;
		e.CheckEvent();
	}

	/// <summary>
	/// The test fails if the clip does not come within the limit or if the engine caught any
	/// exception on the way. The message gives the expected clip, the one heard and the exceptions.
	/// </summary>
	static void Says(string clip) { Assert.True(Engine.RunUntil(() => Clip == clip, 30) && Engine.exceptions.Count == 0, clip + " <> " + Clip + string.Join("\n", Engine.exceptions)); }

	/// <summary>
	/// The limit is shorter than Says uses, and exceptions are not checked here.
	/// </summary>
	static void Until(System.Func<bool> done) { Assert.True(Engine.RunUntil(done, 10)); }

	/// <summary>Each step "flags|clip": sets the flags, calls the handler, hears the clip to its end.</summary>
	static void Talks(GameObject go, string method, params string[] steps)
	{
		// The class name comes from the first MonoBehaviour on the object, so the controller must
		// be that component. Clips are then expected as "Class.clip". For example,
		// "GetBoockMitek|GetAkcii" on BroadwayC sets GetBoockMitek=true, calls GoToPioner and
		// waits for BroadwayC.GetAkcii. A step with no "|" would throw on s[1].
		string cls = go.GetComponents<MonoBehaviour>()[0].GetType().Name;
		foreach (string[] s in steps.Select(s => s.Split('|')))
		{
			F(s[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
			Ev(go, cls, method);
			Says(cls + "." + s[1]);
			Talk();
		}
	}

	/// <summary>
	/// A new array is made on each read, so no two sprites share one.
	/// </summary>
	static SpriteAnimation[] Anims { get { return new[] { new SpriteAnimation("a", 1), new SpriteAnimation("b", 1), new SpriteAnimation("c", 1) }; } }

	/// <summary>
	/// The ground key is the case key with "g" in front; for example, "Viski" gives keyCase Viski
	/// and keyGround gViski, the two flags J39 checks after the take.
	/// </summary>
	static void Key(TakeItemEvent t, string item)
	{
		t.keyCase = item;
		t.keyGround = "g" + item;
	}

	/// <summary>
	/// Each part is hidden through its game object, so the controller is the one that shows it.
	/// </summary>
	static void Off(params Component[] parts) { foreach (Component c in parts) c.gameObject.SetActive(false); }

	[Fact]
	public void J37_BroadwayArrivalShopDoorPionerAndShares()
	{
		Location loc = Scenes.Location("Broadway", "BB");
		BroadwayC b = loc.Add<BroadwayC>();
		loc.Exit("", new Vector3(5, -2)).name = "In Shop";
		Scenes.Location("Shop2", "BB");
		// The heroes walk 4.1 to their points, so the last step lands on them exactly.
		b.pointForPetka.position = new Vector3(2.1f, -2);
		b.pointFotVich.position = new Vector3(1.1f, -2);
		Key(Scenes.Fill(b.boock, loc), "Boock");
		// A first arrival with no previous location and no flags plays FirstTalk.
		GameObject go = In(loc);
		Assert.Equal("BroadwayC.FirstTalk", Clip);
		Assert.Equal("Shop1", GameObject.Find("In Shop").GetComponent<PoinOnUsedObject>().location);
		// An arrival from KunstBox with PosleMagazina set and ShopFirst cleared gives the
		// after-shop talk. It shows only the first trigger and points the door at ShopOgr.
		b = In(loc, "KunstBox", "PosleMagazina", "!ShopFirst", "PoluchilKuzmichChulok").GetComponent<BroadwayC>();
		Assert.Equal("BroadwayC.PosleMagazinaTalk", Clip);
		Assert.True(b.triger1.activeSelf && !b.triger2.activeSelf);
		Assert.Equal(-190, b.transform.position.x);
		Assert.Equal("ShopOgr", GameObject.Find("In Shop").GetComponent<PoinOnUsedObject>().location);
		// After the robbery, the arrival clears both FirstBrodwey and PosleMagazina.
		go = In(loc, null, "Ograbili");
		Assert.False(Save.gameInfo["FirstBrodwey"].AsBool || Save.gameInfo["PosleMagazina"].AsBool);
		Talks(go, "GoToPioner", "|PionerFirstTalk", "|DefultTalk");
		Talks(go, "DatAkcii", "|NeDadim");
		Talks(go, "GoToPioner", "GetBoockMitek|GetAkcii", "|GetAkciiTow");
		Talks(go, "DatAkcii", "|OtdaetAkcii");
		Says("TakeItemEvent.firstSpeech");
		Until(() => Save.gameInfo["Boock"].AsBool);
		Assert.False(Save.gameInfo["Akcii"].AsBool || Save.gameInfo["GetAkcii"].AsBool);
		// The "!" clears GetBoockMitek while FurmanovDelaemKoncert is set in the same step.
		Talks(go, "GoToPioner", "!GetBoockMitek FurmanovDelaemKoncert|GoNaKoncert", "|BaseKoncert");
		go.GetComponent<BroadwayC>().petka.GoToPoint(new Vector3(5, -2));
		Until(() => GameObject.Find("Shop2(Clone)") != null);
	}

	[Fact]
	public void J38_BadAveKuzmichTalksByFlags()
	{
		Location loc = Scenes.Location("BadAve", "BB");
		BadAveC c = loc.Add<BadAveC>();
		c.wich = loc.vich;
		c.pPoint.position = new Vector3(2.1f, -2);
		c.wPoint.position = new Vector3(1.1f, -2);
		GameObject go = In(loc);
		// With no flags Kuzmich gives BaseTalk; MestActiveted turns the next talk into GetChulock,
		// which leaves Vich on wPoint (x 1.1).
		Talks(go, "TalkKuzmich", "|BaseTalk", "MestActiveted|GetChulock");
		Assert.Equal(1.1f, go.GetComponent<BadAveC>().wich.transform.position.x);
		// Each step's flags decide the next clip, and a step with no flags falls back to
		// NeBudemEgoBespokoit between them.
		Talks(go, "TalkKuzmich", "|GdeChulock", "Chulock|PoluchiclChulock", "|PlanOgrobleniya",
			"!PoluchilKuzmichChulok Ograbili|KlasnoOgrabili", "|NeBudemEgoBespokoit", "NeedAnasteziya|NeedAnasteziya",
			"|NeBudemEgoBespokoit", "Shpric|Obmen", "|NeBudemEgoBespokoit");
		Assert.True(Save.gameInfo["Anasteziya"].AsBool && Save.gameInfo["Otdal"].AsBool && !Save.gameInfo["Shpric"].AsBool && !Save.gameInfo["Chulock"].AsBool);
	}

	[Fact]
	public void J39_ShopRobberyAndTrades()
	{
		Location loc = Scenes.Location("Shop", "BB");
		ShopC s = loc.Add<ShopC>();
		s.wich = loc.vich.gameObject;
		s.pPoint.position = new Vector3(3, -1);
		s.wPoint.position = new Vector3(2, -1);
		// These parts start hidden so that the test can see when the robbery scene and the trades
		// show each one.
		Off(s.pAndw.transform, s.torgashNerv.transform, s.kuzmichVrivaetsa.transform, s.grobitekTalk.transform, s.wichVisrel.transform, s.bochka.transform,
			s.viski.transform, s.konservi.transform, s.dostalBochku.transform, s.dostalViski.transform, s.dostalKonservi.transform);
		Key(Scenes.Fill(s.viskiTake, loc), "Viski");
		Scenes.Location("Broadway", "BB");
		GameObject go = In(loc);
		Says("ShopC.FirstTalk");
		Talk();
		Talks(go, "TalkBarmen", "|GetMoreProduct");
		Until(() => GameObject.Find("Broadway(Clone)") != null);
		Assert.True(Save.gameInfo["MestActiveted"].AsBool && Save.gameInfo["PosleMagazina"].AsBool);
		Talks(In(loc), "TalkBarmen", "|MestSpeech");
		// PoluchilKuzmichChulok starts the robbery: Petka and Vich are shown as one pair, with
		// Petka alone hidden.
		go = In(loc, null, "PoluchilKuzmichChulok");
		s = go.GetComponent<ShopC>();
		Assert.True(s.pAndw.activeSelf && !s.petka.activeSelf);
		// Kuzmich bursting in, the robber's talk and Vich's shot are each awaited in turn, until
		// both shown and sounding.
		foreach (GameObject o in new[] { s.kuzmichVrivaetsa, s.grobitekTalk, s.wichVisrel })
			Until(() => o.activeSelf && o.audio.isPlaying);
		Says("ShopC.Spasli");
		// After Spasli, Petka is back on pPoint (x 3) and Vich on wPoint (x 2).
		Assert.True(s.petka.activeSelf && s.petka.transform.position.x == 3 && s.wich.transform.position.x == 2);
		Talk();
		Until(() => s.bochka.activeSelf && s.torgash.activeSelf);
		Assert.True(Save.gameInfo["gSpirt"].AsBool && Save.gameInfo["Ograbili"].AsBool && !Save.gameInfo["PoluchilKuzmichChulok"].AsBool);
		Talks(go, "TalkBarmen", "|BlogodoritBase");
		Talks(go, "GetViski", "NeedViskiForBomj|ObmenBochki");
		Until(() => s.viski.activeSelf && !s.dostalViski.activeSelf);
		Assert.True(Save.gameInfo["gViski"].AsBool);
		// The whisky is taken as its take event would be, which turns gViski into Viski.
		Ev(s.viskiTake.gameObject, "TakeItemEvent", "StartEvent");
		Until(() => Save.gameInfo["VzyaliViski"].AsBool);
		Assert.True(Save.gameInfo["Viski"].AsBool && !Save.gameInfo["gViski"].AsBool);
		Talks(go, "TalkBarmen", "|DayteKonservi");
		Until(() => s.konservi.activeSelf);
		Assert.True(Save.gameInfo["gKonservi"].AsBool && !Save.gameInfo["VzyaliViski"].AsBool);
		Talks(go, "TalkBarmen", "|NichegoNeNujno");
	}

	[Fact]
	public void J40_KabinetFurmanovAndShares()
	{
		Location loc = Scenes.Location("Kabinet", "BB");
		KabinetC k = loc.Add<KabinetC>();
		k.furmanovDostal.animations = Anims;
		k.AkciiNaStole.SetActive(false);
		Scenes.Location("Secretar", "BB");
		In(loc);
		Says("KabinetC.FirstTalk");
		Talk();
		Until(() => GameObject.Find("Secretar(Clone)") != null);
		GameObject go = In(loc);
		k = go.GetComponent<KabinetC>();
		Assert.Equal("KabinetC.ActiiGotovi", Clip);
		Talk();
		Assert.True(k.furmanovDostal.IsAnimating() && !k.AkciiNaStole.activeSelf);
		Until(() => k.AkciiNaStole.activeSelf && Save.gameInfo["gAkcii"].AsBool);
		Talks(go, "TalkFurman", "|GetDoctor");
		Assert.True(Star.map.activeSelf && Save.gameInfo["ShowDoctor"].AsBool && !Save.gameInfo["NaytiDoktora"].AsBool);
		Talks(go, "TalkFurman", "|NeShodili", "NeedPoruchitel|NeedGarantii", "|IshemMuzikantov", "AnkaGotova PavlicGotov|VseGotovo", "|IshemMuzikantov");
	}

	[Fact]
	public void J41_SecretarAnkaStockingAndLeaflet()
	{
		Location loc = Scenes.Location("Secretar", "BB");
		SecretarC c = loc.Add<SecretarC>();
		c.ankaBesChulka.GetComponent<PackedSprite>().animations = Anims;
		c.PetkaNagibAnim.animations = Anims;
		c.ListekUpalAnim.animations = Anims;
		Off(c.dialog.transform, c.chulock.transform, c.PetkaNagibAnim, c.ListekUpalAnim);
		c.pointListek.position = new Vector3(2.1f, -2);
		Application.systemLanguage = SystemLanguage.Russian;
		c = In(loc).GetComponent<SecretarC>();
		Assert.Equal("Ладно...", c.LadnoTx.text);
		Assert.Equal("SecretarC.FirstTalk", Clip);
		Application.systemLanguage = SystemLanguage.English;
		GameObject go = In(loc);
		c = go.GetComponent<SecretarC>();
		Assert.Equal("Very well...", c.LadnoTx.text);
		Assert.True(c.Anka.activeSelf && !c.ankaBesChulka.activeSelf);
		Talks(go, "TalkAnka", "|BaseTalkAnka", "GetChulock|AnkaNujenChulock");
		// While Anka's dialog is open, the star button is hidden.
		Assert.True(c.dialog.activeSelf && !Star.ZvezdaButton.activeSelf);
		Talks(go, "SamoletTalk", "|OgroblenieSamalet");
		Talks(go, "Ladno", "|LadnoTalk");
		Assert.True(!c.Anka.activeSelf && c.ankaBesChulka.activeSelf);
		Until(() => c.chulock.activeSelf && Star.ZvezdaButton.activeSelf);
		Assert.True(Save.gameInfo["gChulock"].AsBool && Save.gameInfo["OtdalaChulock"].AsBool);
		Talks(go, "TalkAnka", "|BezChulkaBaseTalk", "FurmanovDelaemKoncert|NeddGitara", "|NetGitari", "Gitara|DerjiGitaru", "|BaseKoncert");
		Talks(go, "PetkaGoToListek", "|ListekUpal");
		Until(() => c.PetkaNagibAnim.gameObject.activeSelf && !c.petka.gameObject.activeSelf && !c.listek.activeSelf);
		Says("SecretarC.SpasiboPetka");
		Until(() => c.listek.activeSelf && Star.ZvezdaButton.activeSelf && !c.ListekUpalAnim.gameObject.activeSelf);
		// Petka comes back on pointListek (x 2.1) after the leaflet animation.
		Assert.True(c.petka.gameObject.activeSelf && c.petka.transform.position.x == 2.1f);
		c = In(loc).GetComponent<SecretarC>();
		Assert.True(!c.Anka.activeSelf && c.ankaBesChulka.activeSelf);
	}

	[Fact]
	public void J42_KlinikKennelAndDog()
	{
		Location loc = Scenes.Location("Klinik", "BB");
		KlinikC k = loc.Add<KlinikC>();
		// The entry, exit and feeding points are apart so that the test can tell by x which one
		// Petka stands on.
		k.pPoinVhodit.position = new Vector3(2.1f, -2);
		k.pPointvihodit.position = new Vector3(-1, -2);
		k.pPointKormit.position = new Vector3(3.1f, -2);
		k.petkaAnim.animations = Anims;
		k.BudkaJrot.animations = Anims;
		Off(k.petkaAnim, k.BudkaJrot);
		GameObject go = In(loc);
		k = go.GetComponent<KlinikC>();
		Assert.True(k.BudkaBase.activeSelf && !k.BudkaOtdihaet.gameObject.activeSelf);
		Ev(go, "KlinikC", "GoToBudka");
		// Going to the kennel walks Petka to the entry point (2.1). After the Strashno clip he
		// stands on the exit point (-1).
		Until(() => k.petka.transform.position.x == 2.1f);
		Says("KlinikC.Strashno");
		Assert.Equal(-1, k.petka.transform.position.x);
		Talk();
		// Feeding uses up Konservi, and PokormilSobaku is set before the feeding animations play.
		Talks(go, "UseKonserva", "|KormitFirst");
		Assert.True(Save.gameInfo["PokormilSobaku"].AsBool && !Save.gameInfo["Konservi"].AsBool);
		Until(() => k.petkaAnim.gameObject.activeSelf && !k.petka.gameObject.activeSelf);
		Until(() => k.BudkaJrot.gameObject.activeSelf && !k.BudkaBase.activeSelf && k.petka.gameObject.activeSelf);
		Says("KlinikC.KormitLast");
		Until(() => k.BudkaOtdihaet.gameObject.activeSelf && !k.BudkaJrot.gameObject.activeSelf);
		Assert.Equal(-1, k.petka.transform.position.x);
	}
}
