// Stand-in for Unity's Camera (main, a plain perspective WorldToScreenPoint), Light and LightShadows.
using System;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public LightShadows shadows = LightShadows.None;
	}

	public class Camera : Behaviour
	{
		/// <summary>Vertical field of view, in degrees.</summary>
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera of an active object tagged "MainCamera" in the scene.</summary>
		public static Camera main
		{
			get
			{
				GameObject blankable = null;
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					bool any = false;
					foreach (Component c in Engine.ComponentsOf(go))
					{
						Camera cam = c as Camera;
						if (cam == null) continue;
						any = true;
						if (cam.enabled) return cam;
					}
					if (!any && blankable == null) blankable = go;
				}
				// A scene's object tagged MainCamera holds a camera: ask it (a placeholder gets a blank one).
				return blankable == null ? null : blankable.GetComponent<Camera>();
			}
		}

		/// <summary>Pixels from the bottom left of the screen (Screen.width x Screen.height); z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			// Maps to the whole screen; Unity maps to the camera's own pixel rectangle, which can
			// be smaller.
			float aspect = Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;
			float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			float nx = p.x / (z * tan * aspect), ny = p.y / (z * tan);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
		}
	}
}
