// Stand-in for Unity's Input (axes, buttons, touches, joysticks) and Touch: state that the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, int> downSince = new Dictionary<string, int>();

		// ---- for the host ----
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>Presses or releases a button; it counts as "down" in the frame that follows the press.</summary>
		public static void SetButton(string name, bool down)
		{
			if (!down) downSince.Remove(name);
			else if (!downSince.ContainsKey(name)) downSince[name] = Time.frameCount;
		}
		internal static void Reset() { axes.Clear(); downSince.Clear(); }

		// ---- for the game ----
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}
		public static bool GetButtonDown(string name)
		{
			int frame;
			return downSince.TryGetValue(name, out frame) && frame == Time.frameCount;
		}
		// no touch screen and no joystick here
		public static Touch[] touches { get { return new Touch[0]; } }
		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
