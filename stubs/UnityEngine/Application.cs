// Stand-in for Unity's Application, Time, Debug, Screen, SystemInfo and Resources.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>A real folder; the host and the tests set it.</summary>
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "camaleonte");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>
		/// Only prints the URL to the console, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1f;
		public static int frameCount;
		/// <summary>
		/// A fixed 0.02-second step scaled by timeScale, where Unity reports the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.Step * timeScale; } }
	}

	public static class Debug
	{
		public static void Log(object o) { Console.WriteLine(o); }
		public static void LogWarning(object o) { Console.WriteLine("Warning: " + o); }
		public static void LogError(object o) { Engine.Errors++; Console.WriteLine("Error: " + o); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 96f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
		public static bool supportsShadows = true;
	}

	public class TextAsset : Object
	{
		public string text = "";
	}

	public static class Resources
	{
		/// <summary>src/Resources, copied beside the game's assembly.</summary>
		private static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string dir = Path.GetDirectoryName(Path.Combine(Root, path));
				string file = Path.GetFileName(path);
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir))
						if (Path.GetFileNameWithoutExtension(f) == file)
							return new TextAsset { name = file, text = File.ReadAllText(f) };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = Engine.Prefab == null ? null : Engine.Prefab(path);
				if (prefab != null) return prefab;
				// what the game loads untyped, besides text and prefabs, is textures
				if (type == typeof(Object)) type = typeof(Texture2D);
			}
			// A path that matches nothing still gives a blank object of the asked type (a
			// Texture2D when untyped), unlike Unity, which returns null.
			return Engine.BlankAsset(type, Path.GetFileName(path));
		}
		public static void UnloadUnusedAssets() { }
	}
}
