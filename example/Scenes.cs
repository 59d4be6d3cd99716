// The engine's part: builds in code what the game's scenes and location prefabs hold, with the
// real scripts, for the example and the tests. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles to the parts of a location prefab that Scenes.Location builds. The prefab itself is kept
/// as an inactive registered asset, out of the scene.
/// </summary>
public class Location
{
	public GameObject root;
	public CharacterMoveControler mover;
	public CheangeLocation exits;
	public SendCharacterPosition spawns;
	public PathFollower petka, vich;
	public GameObject ground;

	/// <summary>
	/// Fills the new script's unset public fields, and fields named petka or vich get this
	/// location's heroes.
	/// </summary>
	public T Add<T>() where T : Component, new() { return Scenes.Fill(root.AddComponent<T>(), this); }

	/// <summary>An exit: a Used object whose WalkPoint leads to the location (or "Map").</summary>
	public PoinOnUsedObject Exit(string location, Vector3 point)
	{
		// The exit and its WalkPoint share one world point.
		PoinOnUsedObject exit = Scenes.Make<PoinOnUsedObject>("Exit" + location, root.transform, point);
		exit.tag = "Used";
		exit.gameObject.AddComponent<Collider2D>();
		exit.location = location;
		exit.WalkPoint = Scenes.Make<Transform>("WalkPoint", exit.transform, point);
		// The array grows by one per call, so Exit relies on Scenes.Location having set
		// targetPoint to an empty array first.
		exits.targetPoint = exits.targetPoint.Append(exit).ToArray();
		return exit;
	}
}

public static class Scenes
{
	public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	/// <summary>A new object under the parent, at a world point, with the component (a Transform is its own).</summary>
	public static T Make<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		// A GameObject already has its Transform, so it is returned instead of adding a second
		// one. The cast through Component is needed because C# cannot convert Transform to T
		// directly.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = Make<Transform>(name, parent).gameObject;
		go.SetActive(active);
		return go;
	}

	/// <summary>A sprite with a talk animation, and a voiced line for it.</summary>
	public static PackedSprite Speaker(string name, Transform parent = null)
	{
		PackedSprite sprite = Make<PackedSprite>(name, parent);
		sprite.animations = new[] { new SpriteAnimation("idle", 1), new SpriteAnimation("talk", 0.5f) };
		return sprite;
	}

	public static SimpleTalkClip.STClip[] Lines(PackedSprite speaker, params string[] clips)
	{
		// Every clip but the last has isPlayNextClip set, so Lines(s, "a", "b", "c") gives true,
		// true, false and chains the three lines.
		return clips.Select((c, i) => new SimpleTalkClip.STClip { sound = Clip(c), sprite = speaker.gameObject, animName = "talk", isPlayNextClip = i < clips.Length - 1 }).ToArray();
	}

	/// <summary>
	/// Gives a script's unset fields what a scene would hold: empty arrays and strings, a one-line
	/// dialogue named after the field, and a fresh child object (with a sound, a sprite and an
	/// animator, all blank) for an object field. "petka" and "vich" fields get the location's heroes.
	/// </summary>
	public static T Fill<T>(T script, Location location = null) where T : Component
	{
		// A single Speaker child is made lazily, at most once per call, and it is shared by all
		// dialogue fields of the script. Each such field gets one line named Type.field, for
		// example "HutorC.firstSpeech".
		PackedSprite speaker = null;
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// A field that already holds a value is kept, except an empty string, which counts as
			// unset; a null array or "" is filled.
			if (f.GetValue(script) != null && !(f.FieldType == typeof(string) && f.GetValue(script) as string == "")) continue;
			Type t = f.FieldType;
			object value = null;
			// A string field whose lower-cased name starts or ends with "key" gets its own field
			// name (palkaKey gives "palkaKey"). Other string fields get "", and other unset arrays
			// get an empty array.
			string lower = f.Name.ToLower();
			// Heroes are used only when a Location is passed; without one, a petka field gets a
			// fresh child like any other object field.
			if (location != null && (lower == "petka" || lower == "vich") && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
			{
				PathFollower hero = lower == "petka" ? location.petka : location.vich;
				// A component type other than Transform is looked up by type name on the hero; if
				// the hero has none, value stays null and the field is not set.
				value = t == typeof(GameObject) ? hero.gameObject : t == typeof(Transform) ? hero.transform : (object)hero.gameObject.GetComponent(t.Name);
			}
			else if (t == typeof(SimpleTalkClip.STClip[]))
				value = Lines(speaker = speaker ?? Speaker("Speaker", script.transform), script.GetType().Name + "." + f.Name);
			else if (t == typeof(GameObject) || t.IsSubclassOf(typeof(Component)) && t != typeof(Collider2D))
			{
				// Collider2D fields are excluded here and stay unset. Every other object field
				// gets a child carrying an AudioSource, a PackedSprite and an Animator, so fields
				// of those types find one.
				GameObject go = Obj(f.Name, script.transform);
				go.AddComponent<AudioSource>().clip = Clip(f.Name);
				go.AddComponent<PackedSprite>();
				go.AddComponent<Animator>();
				// A component type the child lacks is added through reflection, by calling the
				// generic AddComponent with that type.
				value = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.GetComponent(t.Name) ?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
			}
			else if (t == typeof(string)) value = lower.StartsWith("key") || lower.EndsWith("key") ? f.Name : "";
			else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
			// A null value, from an unfound hero component or an unhandled type, leaves the field
			// as it was.
			if (value != null) f.SetValue(script, value);
		}
		return script;
	}

	/// <summary>The objects that the Gadukino and BrightonBeach scenes hold; those kept across scenes are made once.</summary>
	public static void Game()
	{
		// These two are made only when none exists, because Game runs on every load of the scene
		// and they are kept across scenes; a second load reuses them.
		if (UnityEngine.Object.FindObjectOfType<SaveGame>() == null) Make<SaveGame>("SaveGame");
		if (UnityEngine.Object.FindObjectOfType<SubtitlesController>() == null)
		{
			SubtitlesController subtitles = Make<SubtitlesController>("Subtitles");
			// The subtitle frame starts inactive.
			subtitles.subtitlesObject = Obj("SubtitlesFrame", subtitles.transform, false);
			subtitles.subtitlesText = subtitles.subtitlesObject.AddComponent<Text>();
		}
		OptionController options = Make<OptionController>("Options");
		options.talk = Make<Slider>("Talk", options.transform);
		options.music = Make<Slider>("Music", options.transform);
		options.efect = Make<Slider>("Effect", options.transform);
		options.checkSubtitles = Make<Toggle>("Subtitles", options.transform);
		Make<MusicController>("Music").gameObject.AddComponent<AudioSource>();
		AudioClipPlayer player = Make<AudioClipPlayer>("AudioClipPlayer");
		player.gameObject.AddComponent<AudioSource>();
		// The frame is placed at z -1000 with a 100 by 100 collider, so it covers every point the
		// example taps.
		player.SkipWrame = Make<Transform>("StopTalkFrame", player.transform, new Vector3(0, 0, -1000)).gameObject;
		player.SkipWrame.tag = "UI";
		player.SkipWrame.AddComponent<Collider2D>().size = new Vector2(100, 100);
		player.UIMenu = Obj("UIMenu");
		Fill(Make<ImLoc>("Language"));
		UiZvezda star = Fill(Make<UiZvezda>("UiZvezda"));
		// Seven icons, Icon0 to Icon6.
		star.AnimIcon = Enumerable.Range(0, 7).Select(i => Obj("Icon" + i, star.transform)).ToArray();
		// One animation for each InvItems.IdItem name.
		star.animationItem.animations = Enum.GetNames(typeof(InvItems.IdItem)).Select(n => new SpriteAnimation(n, 1)).ToArray();
		// Fill gave these fields fresh active children; they are switched off so the scene starts
		// with them hidden.
		star.Zvezda.SetActive(false);
		star.CaseOpen.SetActive(false);
		star.map.SetActive(false);
		star.spriteEnd.SetActive(false);
		star.SaveGame1.SetActive(false);
		SaveButton save = Fill(Make<SaveButton>("Save_1", star.SaveGame1.transform));
		// This overrides the value Fill gave, which was the field name "keySave".
		save.keySave = "Save_1";
		save.locationIcon.animations = new[] { new SpriteAnimation("Hutor", 1) };
		ScrollWiew inventory = Fill(Make<ScrollWiew>("ScrollWiew", star.CaseOpen.transform));
		inventory.gameObject.AddComponent<AudioSource>();
		// Eight slot positions, 2 units apart along x: 0, 2, … 14.
		inventory.positionList = Enumerable.Range(0, 8).Select(i => new Vector3(i * 2, 0, 0)).ToArray();
		inventory.fakeSpech = new[] { Clip("FakeSpeech1"), Clip("FakeSpeech2") };
		inventory.SkipFrame.name = "SkipFrame";
		inventory.SkipFrame.SetActive(false);
		// The item children that Fill made are fetched by field name and moved under the list. A
		// name that is not a public field of ScrollWiew makes GetField return null, and the
		// GetValue call then throws.
		foreach (string item in new[] { "ButilkaSetiketkoy", "Etiketka", "butilka", "ZOchki", "Sochki", "Shpric" })
		{
			GameObject slot = (GameObject)typeof(ScrollWiew).GetField(item).GetValue(inventory);
			slot.transform.parent = inventory.list.transform;
			slot.AddComponent<Image>();
			slot.SetActive(false);
		}
		Make<Inputcontroller>("Input");
		Make<SwitchLocation>("SwitchLocation");
		Make<Camera>("MainCamera").tag = "MainCamera";
		Make<GoogleAnalyticsV3>("GAv3");
	}

	/// <summary>A location prefab registered as "folder/name" with its markers, exits, spawn points, the heroes and the ground, kept inactive.</summary>
	public static Location Location(string name, string folder = "Gadukino")
	{
		Location loc = new Location { root = Obj(name) };
		loc.root.tag = "Location";
		loc.mover = Make<CharacterMoveControler>("Markers", loc.root.transform);
		loc.mover.topPosition = Make<Transform>("Top", loc.mover.transform, new Vector3(0, 5));
		loc.mover.botPosition = Make<Transform>("Bottom", loc.mover.transform, new Vector3(0, -5));
		// The zoom markers reuse the top and bottom markers.
		loc.mover.zoomTop = loc.mover.topPosition;
		loc.mover.zoomBot = loc.mover.botPosition;
		loc.mover.cofZ = 0.1f;
		loc.exits = Make<CheangeLocation>("Exits", loc.root.transform);
		loc.exits.targetPoint = new PoinOnUsedObject[0];
		loc.spawns = Make<SendCharacterPosition>("Spawns", loc.root.transform);
		loc.spawns.ArrayPosition = new SendCharacterPosition.SendPosInfo[0];
		// The ground sits at z 10 with a 40 by 10 collider, behind the heroes and exits at z 0.
		loc.ground = Make<Collider2D>("Ground", loc.root.transform, new Vector3(0, 0, 10)).gameObject;
		loc.ground.tag = "Ground";
		loc.ground.GetComponent<Collider2D>().size = new Vector2(40, 10);
		loc.petka = Hero("Petka", loc, new Vector3(-2, -2));
		loc.vich = Hero("Vich", loc, new Vector3(-3, -2));
		loc.mover.petka = loc.petka.transform;
		loc.mover.vich = loc.vich.transform;
		// The root is switched off before it is registered, so a copy made from the asset starts
		// inactive until it is switched on.
		loc.root.SetActive(false);
		Engine.RegisterAsset(folder + "/" + name, loc.root);
		return loc;
	}

	/// <summary>
	/// Each hero has speed 5 and a 0.5 by 1 collider. A Walk child holds a still sprite with idle
	/// and talk animations, plus a walk sprite with eight animations named "1" to "8".
	/// </summary>
	static PathFollower Hero(string name, Location loc, Vector3 position)
	{
		PathFollower hero = Make<PathFollower>(name, loc.root.transform, position);
		hero.speed = 5;
		hero.gameObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 1);
		MoveAnimationChar walk = Make<MoveAnimationChar>("Walk", hero.transform, position);
		walk.hideMainSprite = Speaker(name + "Still", walk.transform).gameObject;
		PackedSprite anim = Make<PackedSprite>(name + "WalkAnim", walk.transform);
		anim.animations = Enumerable.Range(1, 8).Select(i => new SpriteAnimation(i.ToString(), 0.5f)).ToArray();
		walk.animWalkSprite = anim.gameObject;
		return hero;
	}
}
