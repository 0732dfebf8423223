// Stand-in for UnityEngine's Camera (a perspective projection from its transform and field of
// view) and for Physics.Raycast against axis-aligned box colliders.
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		float Focal { get { return Screen.height / 2f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 local = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, Focal);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (local.z == 0f) local.z = 0.0001f;
			float k = Focal / local.z;
			return new Vector3(Screen.width / 2f + local.x * k, Screen.height / 2f + local.y * k, local.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = default(RaycastHit);
			bool found = false;
			// Only BoxColliders are tested, so the ray passes through every other collider type
			// that Unity would hit.
			foreach (BoxCollider box in Engine.SceneObjects.Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<BoxCollider>()))
			{
				if (!box.enabled) continue;
				Vector3 c = box.transform.TransformPoint(box.center);
				Vector3 half = box.transform.TransformPoint(box.center + box.size * 0.5f) - c;
				// The box is used as axis-aligned in world space, ignoring its rotation, where
				// Unity tests the rotated box.
				half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
				if (HitBox(ray, c - half, c + half, out float t) && t <= distance && (!found || t < hit.distance))
				{
					found = true;
					hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = box };
				}
			}
			return found;
		}

		static bool HitBox(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			// Because near starts at 0, a ray starting inside a box hits it at distance 0, while
			// Unity does not detect colliders that contain the ray origin.
			float near = 0f, far = float.MaxValue;
			t = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return false; continue; }
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				near = Mathf.Max(near, t1); far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			t = near;
			return true;
		}
	}
}
