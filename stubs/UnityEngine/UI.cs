// Stand-in for Unity's uGUI (UnityEngine.UI Image, Button), UnityEngine.Events and UnityEngine.EventSystems.

namespace UnityEngine.Events
{
	/// <summary>The namespace that GUIManagerMenu names: nothing calls it here.</summary>
	public delegate void UnityAction();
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

	/// <summary>The end titles' buttons (their clicks are the host's "send EndTitle NextFrame / PrevFrame").</summary>
	public class Button : MonoBehaviour { }
}
