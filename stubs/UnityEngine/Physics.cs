// Stand-in for Unity's physics (Raycast, RaycastHit, LayerMask, colliders, CharacterController): boxes and a floor at y = 0.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		private static BoxCollider floor;

		// The hidden object whose collider a hit on the floor reports (scripts ask its tag): in no scene, made on demand.
		private static Collider Floor()
		{
			if (floor == null)
			{
				GameObject go = new GameObject("floor");
				Engine.Unregister(go);
				floor = go.AddComponent<BoxCollider>();
				floor.size = new Vector3(1e6f, 0f, 1e6f);
			}
			return floor;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in Engine.ComponentsOf(go))
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					Bounds b = col.bounds;
					float d;
					// A ray that starts inside a collider does not hit it.
					if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance || d >= best) continue;
					best = d;
					hitInfo.collider = col;
				}
			}
			if (hitInfo.collider != null)
			{
				hitInfo.distance = best;
				hitInfo.point = ray.origin + ray.direction * best;
			}
			// The floor: the plane y = 0, hit from above.
			if (ray.origin.y >= 0f && ray.direction.y < 0f)
			{
				float d = ray.origin.y / -ray.direction.y;
				if (d <= maxDistance && d < best)
				{
					hitInfo.collider = Floor();
					hitInfo.distance = d;
					hitInfo.point = new Vector3(ray.origin.x + ray.direction.x * d, 0f, ray.origin.z + ray.direction.z * d);
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The box's center and size in the object's space: a unit box unless a subclass says otherwise.</summary>
		internal virtual Vector3 localCenter { get { return Vector3.zero; } }
		internal virtual Vector3 localSize { get { return Vector3.one; } }

		/// <summary>World-space box from the transform's position and lossy scale (rotation is left out).</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(localSize, s);
				size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z));
				return new Bounds(transform.position + Vector3.Scale(localCenter, s), size);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 localSize { get { return size; } }
	}

	public class SphereCollider : Collider { }

	public class MeshCollider : Collider { }

	public class CharacterController : Collider
	{
		// A character stands on its pivot: its box is 1 x 2 x 1 above it (so its own ground and head rays start inside it).
		internal override Vector3 localCenter { get { return new Vector3(0f, 1f, 0f); } }
		internal override Vector3 localSize { get { return new Vector3(1f, 2f, 1f); } }

		/// <summary>Moves by motion and stops at the floor: the bottom of the object never goes below y = 0.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			if (p.y < 0f) p.y = 0f;
			transform.position = p;
		}
	}
}
