// Stand-in for Unity's uGUI (UnityEngine.UI Image, Button), UnityEngine.Events and UnityEngine.EventSystems.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>The scene's event system: nothing reads it here.</summary>
	public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		/// <summary>What a click runs (the scene would wire it in the Inspector).</summary>
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
	}
}
