// The engine's part for the tests: a fresh engine for each test, the game scenes, taps and what
// the scripts logged.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

	protected Play()
	{
		Engine.Reset(prefs);
		Application.systemLanguage = SystemLanguage.English;
		ImLoc.Lang = "EN";
		typeof(UiZvezda).GetField("autosavecounter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		Console.SetOut(log);
		Engine.RegisterScene("Gadukino", Scenes.Game);
		Engine.RegisterScene("BrightonBeach", Scenes.Game);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
	}

	protected string Log { get { return log.ToString(); } }
	protected static SaveGame Save { get { return Singleton<SaveGame>.GetSingleton(); } }
	protected static UiZvezda Star { get { return Singleton<UiZvezda>.GetSingleton(); } }
	protected static AudioSource Voice { get { return Singleton<AudioClipPlayer>.GetSingleton().audio; } }
	/// <summary>The clip the dialogue player holds (the one playing or last played).</summary>
	protected static string Clip { get { return Voice.clip == null ? null : Voice.clip.name; } }

	/// <summary>Loads the scene and, when a location is named, switches to it as SaveGame does and waits until it stands.</summary>
	protected static GameObject Enter(string scene, string location = null)
	{
		Engine.LoadScene(scene);
		if (location == null) return null;
		Save.needLoadLevelName = location;
		Save.LoadLevelEvent = Save.StartLoadLevel;
		Assert.True(Engine.RunUntil(() => GameObject.Find(location + "(Clone)") != null, 5));
		Engine.Step();
		return GameObject.Find(location + "(Clone)");
	}

	/// <summary>The hero's walk animation controller (its first child).</summary>
	protected static MoveAnimationChar Walk(PathFollower hero) { return hero.transform.Cast<Transform>().First().GetComponent<MoveAnimationChar>(); }

	protected static void Tap(Vector2 point)
	{
		Input.touches.Add(new Touch { phase = TouchPhase.Began, position = point });
		Engine.Step();
	}

	/// <summary>Runs frames until the dialogue player falls silent.</summary>
	protected static void Talk(float seconds = 30)
	{
		Assert.True(Engine.RunUntil(() => !Voice.isPlaying, seconds));
	}
}
