// Stand-in for the rest of the Unity engine that the scripts call: time, input, screen,
// application, audio (a device is not rebuilt: sources only keep time), textures (a renderer is not
// rebuilt: there are no pixels), PlayerPrefs in a file, Social (a sign-in stand-in that is never
// signed in unless a test signs in), Debug, SerializeField and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public static class Time
	{
		/// <summary>The frame's seconds times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static bool anyKeyDown { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }
	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		/// <summary>Not an iPhone unless a test sets it.</summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineLoop.Out.WriteLine(message); }
	}

	public class Collider : Component
	{
		[SerializeField] bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}
	public class BoxCollider : Collider { }

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		/// <summary>A silent clip: only its name and length are kept.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = lengthSamples / (float)frequency };
		}
	}

	/// <summary>Plays nothing: it keeps the clip's time on the unscaled clock.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip audioClip;
		[SerializeField] float audioPitch = 1f;
		[SerializeField] bool isLoop;
		bool playing;
		float startedAt;

		public AudioClip clip { get { return audioClip; } set { audioClip = value; } }
		public float pitch { get { return audioPitch; } set { audioPitch = value; } }
		public bool loop { get { return isLoop; } set { isLoop = value; } }
		public bool isPlaying { get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			EngineLoop.TraceChange("sound", this, clip.name);
		}
		public void Stop() { playing = false; }
	}

	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Keeps its size only: there are no pixels to read.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) { Resize(width, height); }
		public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	/// <summary>Kept in a file of "key value" lines, loaded on first use and written by Save.</summary>
	public static class PlayerPrefs
	{
		static string filePath = "playerprefs.txt";
		static Dictionary<string, int> values;

		public static string path { get { return filePath; } set { filePath = value; values = null; } }

		static Dictionary<string, int> Values
		{
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (File.Exists(filePath)) {
						foreach (string line in File.ReadAllLines(filePath)) {
							int space = line.LastIndexOf(' ');
							if (space > 0) values[line.Substring(0, space)] = int.Parse(line.Substring(space + 1), CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static int GetInt(string key) { return Values.TryGetValue(key, out int value) ? value : 0; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
			File.WriteAllLines(filePath, lines);
		}
	}

	public class LocalUser
	{
		/// <summary>Never signed in unless a test's own call signs in.</summary>
		public bool authenticated { get; internal set; }
	}

	/// <summary>A sign-in stand-in: it keeps what is reported for a test to read.</summary>
	public static class Social
	{
		public static LocalUser localUser { get; internal set; } = new LocalUser();
		internal static readonly List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(achievementID, progress));
			if (callback != null) callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(board, score));
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>Empty: only so that the scripts' "using UnityEngine.UI;" resolves.</summary>
	internal static class Namespace { }
}
