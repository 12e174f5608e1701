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
		private static readonly List<KeyValuePair<int, Touch>> fingers = new List<KeyValuePair<int, Touch>>();	// (frame set for, touch)
		private static string[] joysticks = new string[0];

		// ---- for the host ----
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>Presses or releases a button; it counts as "down" in the frame that follows the press.</summary>
		public static void SetButton(string name, bool down)
		{
			if (!down) downSince.Remove(name);
			else if (!downSince.ContainsKey(name)) downSince[name] = Time.frameCount;
		}
		/// <summary>A finger on the screen (pixels): its phase holds in the frame that follows, then a touch
		/// that has not ended is Stationary and an ended one is gone.</summary>
		public static void SetTouch(int id, TouchPhase phase, Vector2 position)
		{
			fingers.RemoveAll(f => f.Value.fingerId == id);
			fingers.Add(new KeyValuePair<int, Touch>(Time.frameCount, new Touch { fingerId = id, phase = phase, position = position }));
		}
		/// <summary>The gamepads plugged in, by name.</summary>
		public static void SetJoysticks(params string[] names) { joysticks = names; }
		internal static void Reset() { axes.Clear(); downSince.Clear(); fingers.Clear(); joysticks = new string[0]; }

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
		public static Touch[] touches
		{
			get
			{
				fingers.RemoveAll(f => f.Key < Time.frameCount && f.Value.phase == TouchPhase.Ended);
				return fingers.ConvertAll(f => { Touch t = f.Value; if (f.Key < Time.frameCount) t.phase = TouchPhase.Stationary; return t; }).ToArray();
			}
		}
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
	}
}
