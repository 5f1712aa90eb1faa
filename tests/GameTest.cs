using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the host's scene anew, with its own saved data file and a seeded Random.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter trace = new StringWriter();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	public void Dispose()
	{
		EngineLoop.Reset();
		EngineLoop.Out = Console.Out;
		File.Delete(prefs);
	}

	/// <summary>Starts the game on the saved data given, "key value" lines.</summary>
	protected void Load(string savedData = "", string culture = "en-US")
	{
		File.WriteAllText(prefs, savedData);
		PlayerPrefs.path = prefs;
		UnityEngine.Random.InitState(7);
		Social.localUser = new LocalUser();
		Social.reports.Clear();
		Application.platform = RuntimePlatform.LinuxPlayer;
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		EngineLoop.Out = trace;
		EngineLoop.Trace = true;
		Host.Load();
	}

	/// <summary>From the title into a round, past "ready" and "go"; by default all tutorials were seen.</summary>
	protected void StartRound(string savedData = "flags 255")
	{
		Load(savedData);
		Until(() => Visible("TitleMenu"));
		Assert.True(Host.Tap("StartButton"));
		Until(() => Clip("BGM") == "bgm_ingame");
	}

	protected string SavedData()
	{
		return File.ReadAllText(prefs);
	}

	/// <summary>A new run of the program on the same saved data file.</summary>
	protected void Reload()
	{
		PlayerPrefs.path = prefs;
		Host.Load();
		Host.Frame();
	}

	protected static void Until(Func<bool> condition, float seconds = 60f)
	{
		for (float t = 0; !condition(); t += Host.FrameSeconds) {
			Assert.True(t < seconds, "timed out");
			Host.Frame();
		}
	}

	protected static GameObject Live(string name)
	{
		return EngineLoop.LiveObjects.FirstOrDefault(g => g.name == name);
	}

	protected static bool Visible(string name)
	{
		return Live(name).GetComponent<UIHideController>().IsVisible();
	}

	protected static string Text(string name)
	{
		return Live(name).GetComponent<UILabel>().text;
	}

	/// <summary>The clip playing on that object's source, or null.</summary>
	protected static string Clip(string name)
	{
		AudioSource source = Live(name).GetComponent<AudioSource>();
		return source.isPlaying ? source.clip.name : null;
	}

	protected static FruitPanelController[] Fruit()
	{
		return EngineLoop.LiveObjects.Select(g => g.GetComponent<FruitPanelController>()).Where(f => f != null).ToArray();
	}

	protected static FruitPanelController Falling(string spriteName)
	{
		return Fruit().FirstOrDefault(f => f.GetFruitSprite().spriteName == spriteName);
	}

	protected static bool Catchable(FruitPanelController f)
	{
		return f != null && f.GetFruitSprite().collider.enabled;
	}

	/// <summary>A private field of the game's own, read as the engine's inspector would.</summary>
	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
