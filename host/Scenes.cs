// What the absent Unity scenes and prefabs would hold: their root objects, tags and scripts (DESIGN.md).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CamaleonteHost
{
	public static partial class Scenes
	{
		// each scene's part of the host is in its own file (MainScene.cs, WorldScene.cs, ...)
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
		{
			{ "intro", () => Root("GUIIntro", null, "GUIResizer", "GUIManagerIntro") },
			{ "main", MainMenu },
			{ "endtitle", EndTitle },
		};

		/// <summary>Prefabs by Resources path: their tag, then the scripts nothing asks for by GetComponent.</summary>
		private static readonly Dictionary<string, string[]> prefabs = new Dictionary<string, string[]>();
		/// <summary>What a prefab's Inspector sets (values of its scripts' fields), by Resources path.</summary>
		private static readonly Dictionary<string, Action<GameObject>> prefabValues = new Dictionary<string, Action<GameObject>>();

		/// <summary>A script (or plug-in component) type by its class name.</summary>
		public static Type Script(string name)
		{
			foreach (Assembly a in new[] { typeof(GUIResizer).Assembly, typeof(UIWidget).Assembly, typeof(GameObject).Assembly })
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new ArgumentException("no script " + name);
		}

		/// <summary>A script named "-Name" is there disabled (the code enables it).</summary>
		public static GameObject Root(string name, string tag, params string[] scripts)
		{
			GameObject go = Engine.Root(name, tag, Array.ConvertAll(scripts, s => Script(s.TrimStart('-'))));
			foreach (string s in scripts) if (s.StartsWith("-")) ((Behaviour)go.GetComponent(Script(s.Substring(1)))).enabled = false;
			return go;
		}

		/// <summary>Build indices: intro 0, main 1, "world" + LevelManager.LevelToString(n) is n + 2.</summary>
		public static int Index(string name)
		{
			if (name == "intro") return 0;
			if (name == "main") return 1;
			int n = 0;
			for (string l; (l = LevelManager.LevelToString(n)) != "xxxx"; n++)
				if (name == "world" + l) return n + 2;
			return n + 2;
		}

		public static void Build(string name)
		{
			Action build;
			if (scenes.TryGetValue(name, out build)) build();
			else if (name.StartsWith("world")) World(name);
			else UnityEngine.Debug.LogError("Scene " + name + " is not in the host");
		}

		public static GameObject Prefab(string path)
		{
			string[] spec;
			if (!prefabs.TryGetValue(path, out spec)) return EnemyPrefab(path);
			GameObject go = null;
			Action<GameObject> values;
			prefabValues.TryGetValue(path, out values);
			Engine.Build(true, () => { go = Root(path, spec[0], spec[1..]); values?.Invoke(go); });
			return go;
		}
	}
}
