// Stand-in for Unity's GameObject: tag, active state, components, lookups by path and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;      // lives in the loaded scene (not a prefab or asset)
		internal bool placeholder;  // part of a scene or prefab: lookups below it make blanks
		private bool mActive = true;
		private Transform mTransform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			components.Add(mTransform);
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return mTransform; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get { return mActive && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			bool was = activeInHierarchy;
			mActive = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		// A scene's or prefab's object asked for a component it does not hold gets a blank one (DESIGN.md).
		private Component Blank(Type t)
		{
			if (!placeholder || t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t)) return null;
			Component c = AddComponent(t);
			Engine.FillInspectorFields(c);
			return c;
		}

		private Component Own(Type t)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		/// <summary>
		/// On an object built as part of a scene or prefab, a missing component is added blank and
		/// returned instead of the null Unity gives. The plural, child and parent lookups below
		/// likewise give a blank rather than an empty array or null.
		/// </summary>
		public Component GetComponent(Type t) { return Own(t) ?? Blank(t); }
		public Component GetComponent(string typeName)
		{
			foreach (Component c in components)
				if (c.GetType().Name == typeName) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) l.Add((T)(object)c);
			if (l.Count == 0 && Blank(typeof(T)) is T b) l.Add(b);
			return l.ToArray();
		}

		private void Collect<T>(List<T> l, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T && !c.destroyed) l.Add((T)(object)c);
			foreach (Transform ch in mTransform.children) ch.gameObject.Collect(l, includeInactive);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			if (l.Count > 0) return l[0];
			return (T)(object)Blank(typeof(T));
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			if (l.Count == 0 && Blank(typeof(T)) is T b) l.Add(b);
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.parent)
			{
				Component c = t.gameObject.Own(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return (T)(object)Blank(typeof(T));
		}

		// Find: a root of the scene, then the path below it (blanks made below a scene's root).
		public static GameObject Find(string path)
		{
			string[] parts = path.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent != null || go.name != parts[0]) continue;
				GameObject found = parts.Length == 1 ? go : go.transform.Find(parts[1])?.gameObject;
				if (found != null && found.activeInHierarchy) return found;
			}
			if (parts.Length == 1)
				foreach (GameObject go in Engine.SceneObjects())
					if (go.name == path && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string t)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == t && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string t)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == t && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
