// Stand-in for Unity's player loop, scene loading and message delivery; the host (host/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The host builds the root objects of a scene by name.</summary>
		public static Action<string> BuildScene;
		/// <summary>The host's build index of a scene name.</summary>
		public static Func<string, int> SceneIndex;
		/// <summary>The host's prefab table: a prefab (asset) by Resources path, or null.</summary>
		public static Func<string, GameObject> Prefab;
		/// <summary>Errors logged (Debug.LogError and exceptions in scripts).</summary>
		public static int Errors;
		public const float Step = 0.02f;

		private static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<float, Object>> timed = new List<KeyValuePair<float, Object>>();
		private static readonly List<Object> doomed = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static List<Component> batch;
		private static bool batchAsset;
		private static bool inFrame;
		/// <summary>True while a frame runs (scripts' Start, Update...); false between frames (the host's commands).</summary>
		public static bool InFrame { get { return inFrame; } }
		/// <summary>Called each frame before the scripts' Update (the network plug-in's step).</summary>
		public static event Action Updating;
		private static string pendingLevel;

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in scene.ToArray()) if (!go.destroyed) yield return go;
		}

		/// <summary>The components an object holds (no blanks made).</summary>
		public static IEnumerable<Component> ComponentsOf(GameObject go) { return go.components.ToArray(); }

		internal static void Register(GameObject go)
		{
			if (batch != null && batchAsset) return;
			go.inScene = true;
			scene.Add(go);
		}
		internal static void Unregister(GameObject go) { go.inScene = false; scene.Remove(go); }

		/// <summary>Builds objects as a scene or a prefab does: their scripts' Inspector fields get blanks,
		/// and a scene's scripts wake once all of it is there. A prefab (asset) is not in the scene.</summary>
		public static void Build(bool asset, Action build, bool fill = true)
		{
			List<Component> outer = batch; bool outerAsset = batchAsset;
			batch = new List<Component>(); batchAsset = asset;
			List<Component> mine = batch;
			try { build(); }
			finally { batch = outer; batchAsset = outerAsset; }
			if (fill) foreach (Component c in mine) FillInspectorFields(c);
			if (!asset) foreach (Component c in mine) Wake(c);
		}

		/// <summary>A root object of a scene (or of a prefab, when built inside Build(true, ...)), with its scripts.</summary>
		public static GameObject Root(string name, string tag, params Type[] scripts)
		{
			GameObject go = new GameObject(name);
			go.placeholder = true;
			if (tag != null) go.tag = tag;
			foreach (Type t in scripts) go.AddComponent(t);
			return go;
		}

		internal static void Added(Component c)
		{
			if (batch != null) { batch.Add(c); return; }
			Wake(c);
		}

		private static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !go.inScene) continue;
				if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
				else if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, nowActive);
		}

		private static readonly List<KeyValuePair<Component, string>> none = new List<KeyValuePair<Component, string>>();
		/// <summary>The host says that a script's Inspector leaves this field None (no blank is made for it).</summary>
		public static void None(Component c, string field) { none.Add(new KeyValuePair<Component, string>(c, field)); }

		// Inspector-set fields of engine-object types are blank placeholders; an array gets one element.
		public static void FillInspectorFields(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				// An Inspector reference left unset becomes a blank object here, and an unset
				// array of such references becomes a one-element array holding one. In Unity an
				// unset reference stays None (null) and an array stays empty. Only fields the host
				// marks through None keep null here.
				if (f.GetValue(c) != null || none.Remove(new KeyValuePair<Component, string>(c, f.Name))) continue;
				Type ft = f.FieldType;
				if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
				{
					Array a = Array.CreateInstance(ft.GetElementType(), 1);
					a.SetValue(BlankAsset(ft.GetElementType(), f.Name), 0);
					f.SetValue(c, a);
				}
				else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, BlankAsset(ft, f.Name));
			}
		}

		public static Object BlankAsset(Type t, string name)
		{
			if (t.IsAbstract) return null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = null;
				Build(true, () =>
				{
					go = new GameObject(name);
					go.placeholder = true;
					if (t != typeof(GameObject) && t != typeof(Transform)) go.AddComponent(t);
				});
				if (t == typeof(GameObject)) return go;
				return go.GetComponent(t);
			}
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original is GameObject || original is Component)
			{
				GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
				Dictionary<object, object> map = new Dictionary<object, object>();
				GameObject copy = null;
				Build(false, () =>
				{
					copy = CloneTree(src, map);
					copy.name = src.name + "(Clone)";
					foreach (KeyValuePair<object, object> kv in map)
						if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
					if (pos.HasValue) copy.transform.position = pos.Value;
					if (rot.HasValue) copy.transform.rotation = rot.Value;
				}, false);  // a clone has its original's fields, None ones too
				return original is GameObject ? (Object)copy : (Object)map[original];
			}
			return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.placeholder = src.placeholder;
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.mGameObject = go;
				go.components.Add(n);
				map[c] = n;
				batch.Add(n);
			}
			foreach (Transform ch in src.transform.children)
				CloneTree(ch.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			bool engine = from.GetType().Assembly == typeof(Engine).Assembly || !(from is MonoBehaviour);
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		private static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			return v;
		}

		// ---- Destroy ----
		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null) return;
			if (t > 0f) timed.Add(new KeyValuePair<float, Object>(Time.time + t, o));
			else if (!doomed.Contains(o)) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform.destroyed = true;
				go.destroyed = true;
				scene.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken && comp.gameObject.inScene)
				{
					if (mb.enabled && comp.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		// ---- messages ----
		private static MethodInfo Find(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + "/" + argc;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && (mi.GetParameters().Length == argc || (argc > 0 && mi.GetParameters().Length == 0)))
					{ if (m == null || mi.GetParameters().Length == argc) m = mi; }
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a script's method by name, as Unity's messages do; exceptions are logged, as Unity does.</summary>
		public static object Call(MonoBehaviour mb, string method, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), method, args.Length);
			if (m == null) return null;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator && (method == "Start" || method.StartsWith("On"))) { StartCoroutine(mb, (IEnumerator)r); return null; }
				return r;
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static void LogException(Exception e)
		{
			Errors++;
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>A message to every script of an object (private methods included).</summary>
		public static void Send(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, method, args);
		}

		/// <summary>A message to every script of every active object of the scene.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy) Send(go, method, args);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			if (routine == null) { c.done = true; return c; }
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		private static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			int frame = Time.frameCount;
			if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; c.wait = () => Time.time >= until - 0.0001f; }
			else if (y is Coroutine) { Coroutine sub = (Coroutine)y; c.wait = () => sub.done; }
			else if (y is CustomYieldInstruction) { CustomYieldInstruction cy = (CustomYieldInstruction)y; c.wait = () => !cy.keepWaiting; }
			else if (y is IEnumerator) { Coroutine sub = StartCoroutine(c.owner, (IEnumerator)y); c.wait = () => sub.done; }
			else c.wait = () => Time.frameCount > frame;
		}

		// ---- the frame ----
		private static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && ((MonoBehaviour)c).awoken) l.Add((MonoBehaviour)c);
			return l;
		}

		private static void Phase(string method)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, method);
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, destroys, a pending level load.</summary>
		public static void Frame()
		{
			inFrame = true;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per frame here, where Unity runs it zero or more times
			// per frame to keep its own fixed timestep.
			Phase("FixedUpdate");
			Updating?.Invoke();
			Phase("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.wait == null || c.wait()) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			Phase("LateUpdate");
			// OnGUI is called once per frame, where Unity calls it once for each GUI event, often
			// several times a frame.
			Phase("OnGUI");
			foreach (KeyValuePair<float, Object> kv in timed.ToArray())
				if (Time.time >= kv.Key - 0.0001f) { timed.Remove(kv); doomed.Add(kv.Value); }
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			Time.frameCount++;
			// Time advances by the fixed Step each frame, so a run does not depend on real elapsed
			// time as Unity's clock does.
			Time.time += Step * Time.timeScale;
			inFrame = false;
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; DoLoad(l); }
		}

		/// <summary>Empties the scene and restarts the clock (a new run of the game).</summary>
		public static void Reset()
		{
			foreach (GameObject go in SceneObjects()) DestroyNow(go);
			scene.Clear(); coroutines.Clear(); timed.Clear(); doomed.Clear();
			pendingLevel = null; inFrame = false; Errors = 0;
			Time.time = 0f; Time.frameCount = 0; Time.timeScale = 1f;
			Input.Reset();
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame) pendingLevel = name;
			else DoLoad(name);
		}

		private static void DoLoad(string name)
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null) DestroyNow(go);
			scene.Clear(); coroutines.Clear(); timed.Clear(); doomed.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneIndex == null ? 0 : SceneIndex(name);
			if (BuildScene != null) Build(false, () => BuildScene(name));
		}
	}
}
