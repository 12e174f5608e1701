// The host's commands (DESIGN.md): load, frames, click, type, axis, button, touch, send, finger, joystick, platform, show, eval.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace CamaleonteHost
{
	/// <summary>
	/// Start must run once before Run, because it sets the save folder and hands Engine the Scenes
	/// callbacks before the first load; Run then takes one text line per call and returns the
	/// reply.
	/// </summary>
	public class Host
	{
		/// <summary>Starts Unity's part: saved files go to dataPath (default: a "camaleonte" folder in the user's
		/// application data), then the first scene, "intro", is loaded and its first frame runs (as after every load).</summary>
		public void Start(string dataPath)
		{
			Application.persistentDataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "camaleonte");
			Directory.CreateDirectory(Application.persistentDataPath);
			// Both resets come before the callbacks are assigned and before "intro" is loaded, so
			// that first load starts from the reset state.
			Engine.Reset();
			PhotonNetwork.Reset();
			Engine.BuildScene = Scenes.Build;
			Engine.SceneIndex = Scenes.Index;
			Engine.Prefab = Scenes.Prefab;
			Application.LoadLevel("intro");
			Engine.Frame();
		}

		/// <summary>Runs a command; says when a scene was loaded during it.</summary>
		public string Run(string line)
		{
			string scene = Application.loadedLevelName;
			string output = Command(line);
			// The scene name is compared before and after the command. For example, a click that
			// loads "main" with an empty reply returns just "scene main loaded", with no leading
			// newline.
			if (Application.loadedLevelName != scene) output += (output.Length > 0 ? "\n" : "") + "scene " + Application.loadedLevelName + " loaded";
			return output;
		}

		private string Command(string line)
		{
			// The line splits into at most three parts: the command, the first argument and the
			// rest kept whole. So "type root/input hello world" gives w[2] = "hello world", and
			// runs of spaces between the first parts are dropped.
			string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # give an empty reply, so command files can hold
			// comments.
			if (w.Length == 0 || w[0].StartsWith("#")) return "";
			try
			{
				switch (w[0])
				{
					case "load": Application.LoadLevel(w[1]); Engine.Frame(); return "";
					// "frames" steps through Host.Frame, which may sleep, while "load" calls
					// Engine.Frame once directly.
					case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Frame(); return "";
					case "click": return Click(w[1]);
					case "type": Find(w[1]).GetComponent<UIInput>().value = w.Length > 2 ? w[2] : ""; return "";
					case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); return "";
					case "button": Input.SetButton(w[1], w[2] == "down"); return "";
					case "touch":
					case "leave": return Touch(w[0], w[1], w[2]);
					case "send": return Send(w[1], w[2]);
					case "finger": return Finger(w[1], w[2]);
					// w[1..] rejoins everything after the command, so "joystick My Pad" registers
					// "My Pad", and "none" clears the list.
					case "joystick": Input.SetJoysticks(w[1] == "none" ? new string[0] : new[] { string.Join(" ", w[1..]) }); return "";
					case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), w[1]); return "";
					case "show": return Show(w[1]);
					case "eval": return w[1] + " = " + Format(Eval(w[1]));
					default: return "unknown command: " + w[0];
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
			{
				// Only these four exception kinds become an "error:" reply. A missing argument
				// shows up here as IndexOutOfRangeException from w[1] or w[2]; any other exception
				// leaves Run.
				return "error: " + e.Message;
			}
		}

		/// <summary>A frame; connected to the Photon cloud, it takes at least its step of wall-clock time (real time, as the others' games).</summary>
		private static void Frame()
		{
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			Engine.Frame();
			// If Engine.Step is 0.02 and the frame took 5 ms, the remaining 15 ms are slept. When
			// offline or not connected it never sleeps.
			TimeSpan rest = TimeSpan.FromSeconds(Engine.Step) - clock.Elapsed;
			if (PhotonNetwork.connected && !PhotonNetwork.offlineMode && rest > TimeSpan.Zero) System.Threading.Thread.Sleep(rest);
		}

		/// <summary>An object by path; "NAME#N" is the N-th root object so named (clones share their name).</summary>
		private static GameObject Find(string path)
		{
			// The #N form is tried only after GameObject.Find fails, and hash > 0 keeps a leading
			// '#' from counting as a suffix. "enemy#2" returns the second active root named
			// "enemy" in SceneObjects order, as --n reaches 0 there.
			int n, hash = path.LastIndexOf('#');
			GameObject go = GameObject.Find(path);
			if (go == null && hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
				foreach (GameObject root in Engine.SceneObjects())
					if (root.transform.parent == null && root.name == path.Substring(0, hash) && root.activeInHierarchy && --n == 0) return root;
			// This is also reached when N exceeds the matching roots or is zero or negative.
			if (go == null) throw new ArgumentException(path + " not found");
			return go;
		}

		/// <summary>A uGUI Button's onClick if the object holds one (and it is enabled), else NGUI's click.</summary>
		private static string Click(string path)
		{
			GameObject go = Find(path);
			// The first Button found decides: if it is disabled the click is dropped, and the NGUI
			// click is not tried.
			foreach (Component c in Engine.ComponentsOf(go))
				if (c is UnityEngine.UI.Button) { if (((Behaviour)c).enabled) ((UnityEngine.UI.Button)c).onClick.Invoke(); return ""; }
			go.GetComponent<UIButton>().Click();
			return "";
		}

		private static string Finger(string id, string rest)
		{
			string[] w = rest.Split(' ');
			// "finger 0 Began 100 200" sets touch 0 to the Began phase at (100, 200). The phase
			// name must match a TouchPhase member, and the numbers are read in invariant culture.
			Input.SetTouch(int.Parse(id), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[0]),
				new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)));
			return "";
		}

		private static string Touch(string verb, string path, string other)
		{
			Collider c = Find(other).GetComponent<Collider>();
			Engine.Send(Find(path), verb == "touch" ? "OnTriggerEnter" : "OnTriggerExit", c);
			return "";
		}

		private static string Send(string path, string rest)
		{
			string[] w = rest.Split(' ', 2);
			GameObject go = Find(path);
			// Without an argument the message is sent bare. Otherwise the text is turned into the
			// target method's parameter type: a GameObject or Component is found by path, and
			// anything else goes through Convert.ChangeType, so "5" becomes int 5.
			if (w.Length == 1) { Engine.Send(go, w[0]); return ""; }
			Type t = ParameterType(go, w[0]);
			object arg = t == typeof(GameObject) ? Find(w[1]) : typeof(Component).IsAssignableFrom(t) ? Find(w[1]).GetComponent(t)
				: Convert.ChangeType(w[1], t, CultureInfo.InvariantCulture);
			Engine.Send(go, w[0], arg);
			return "";
		}

		/// <summary>What the one-parameter method so named of go's scripts takes (a string if none has one).</summary>
		private static Type ParameterType(GameObject go, string method)
		{
			// DeclaredOnly on each class up the chain also reaches private methods of base
			// classes. The first one-parameter method with that name wins.
			foreach (Component c in Engine.ComponentsOf(go))
				for (Type t = c.GetType(); c is MonoBehaviour && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length == 1) return m.GetParameters()[0].ParameterType;
			return typeof(string);
		}

		public static string Show(string path)
		{
			GameObject go = GameObject.Find(path);
			// This uses GameObject.Find, not Host.Find, so "NAME#N" paths are not accepted here.
			if (go == null) return path + ": not found (or inactive)";
			StringBuilder sb = new StringBuilder();
			Vector3 p = go.transform.localPosition;
			sb.Append(path + ": tag " + go.tag + ", " + (go.activeInHierarchy ? "active" : "inactive")
				+ ", at (" + p.x + ", " + p.y + ", " + p.z + ")");
			foreach (Component c in Engine.ComponentsOf(go))
			{
				if (c is Transform) continue;
				sb.Append("\n  " + c.GetType().Name);
				if ((c is Behaviour && !((Behaviour)c).enabled) || (c is Renderer && !((Renderer)c).enabled)) sb.Append(" (disabled)");
				if (c is UIWidget) sb.Append(" " + ((UIWidget)c).width + "x" + ((UIWidget)c).height);
				if (c is UILabel) sb.Append(" text \"" + ((UILabel)c).text + "\"");
				if (c is UIInput) sb.Append(" value \"" + ((UIInput)c).value + "\"");
				if (c is AudioSource && ((AudioSource)c).isPlaying) sb.Append(" playing");
				// Every public field is checked. An AudioSource[] field adds its field name once
				// for each entry that is playing.
				if (c is MonoBehaviour)	// the sounds its Inspector set that are playing
					foreach (FieldInfo f in c.GetType().GetFields())
						foreach (object a in f.GetValue(c) is AudioSource[] ? (AudioSource[])f.GetValue(c) : new[] { f.GetValue(c) })
							if (a is AudioSource && ((AudioSource)a).isPlaying) sb.Append(" " + f.Name + " playing");
			}
			return sb.ToString();
		}

		/// <summary>A static member path such as NetworkGameController.CurrentGameInfo.score (an index as [i]).</summary>
		public static object Eval(string expr)
		{
			// In "NetworkGameController.CurrentGameInfo.score", the first part is resolved by
			// Scenes.Script. The next member is looked up as static because v is still null, and
			// the rest as instance members of each value's runtime type.
			string[] parts = expr.Split('.');
			object v = null;
			Type t = Scenes.Script(parts[0]);
			for (int i = 1; i < parts.Length; i++)
			{
				string name = parts[i];
				int index = -1;
				int b = name.IndexOf('[');
				// "items[2]" yields index 2 and name "items"; the index is read up to the
				// character before the last.
				if (b > 0) { index = int.Parse(name.Substring(b + 1, name.Length - b - 2)); name = name.Substring(0, b); }
				BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | (v == null ? BindingFlags.Static : BindingFlags.Instance);
				FieldInfo fi = t.GetField(name, f);
				PropertyInfo pi = fi == null ? t.GetProperty(name, f) : null;
				if (fi == null && pi == null) throw new ArgumentException(t.Name + " has no " + name);
				v = fi != null ? fi.GetValue(v) : pi.GetValue(v);
				if (index >= 0) v = ((IList)v)[index];
				// A null anywhere in the path stops the walk, so the reply ends in "= null".
				if (v == null) return null;
				t = v.GetType();
			}
			return v;
		}

		private static string Format(object v)
		{
			if (v == null) return "null";
			if (v is IList && !(v is string))
			{
				StringBuilder sb = new StringBuilder("[");
				// Elements are joined with ", " inside brackets, e.g. "[1, 2, 3]". They are
				// converted by string concatenation rather than the invariant culture used for
				// single values.
				foreach (object e in (IList)v) sb.Append((sb.Length > 1 ? ", " : "") + e);
				return sb + "]";
			}
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
