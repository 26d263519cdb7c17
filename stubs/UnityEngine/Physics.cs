// Stand-in for the Unity engine (a plain one, for this project's console host): queries against the box
// and sphere colliders of the scene's active objects. No simulation, gravity or contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal float distance;

		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			return ((Collider[])Engine.FindObjectsOfType(typeof(Collider))).Where(c => c.enabled);
		}

		// Every collider the ray meets within the distance (including one it starts inside), nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				float d;
				Vector3 n;
				if (c.Raycast(ray.origin, ray.direction, distance, out d, out n))
					hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), normal = n, distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			return RaycastAll(new Ray(origin, direction), distance);
		}

		// Every collider within the radius of the capsule (point1..point2) swept along direction * distance.
		// The callers sweep along the capsule's own line, so the swept shape is one segment: the extreme corners along that line.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance)
		{
			Vector3 sweep = direction.normalized * distance, axis = point2 - point1;
			Vector3 a = point1, b = point2;
			Vector3 u = axis.magnitude > 1e-6f ? axis : sweep;
			foreach (Vector3 p in new[] { point1, point2, point1 + sweep, point2 + sweep })
			{
				if (Vector3.Dot(p - a, u) < 0) a = p;
				if (Vector3.Dot(p - b, u) > 0) b = p;
			}
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				Vector3 at = a + (b - a) * LeastAt(x => Distance(c, a + (b - a) * x));
				Vector3 nearest = c.ClosestPoint(at);
				if ((nearest - at).magnitude <= radius) hits.Add(new RaycastHit { collider = c, point = nearest, normal = -direction.normalized });
			}
			return hits.ToArray();
		}

		// Every collider within the radius of the point.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
				if (Distance(c, position) <= radius) found.Add(c);
			return found.ToArray();
		}

		static float Distance(Collider c, Vector3 p) { return (c.ClosestPoint(p) - p).magnitude; }

		// Ternary search of a convex function on [0, 1]: where it is least.
		static float LeastAt(Func<float, float> f)
		{
			float lo = 0, hi = 1;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (f(m1) <= f(m2)) hi = m2;
				else lo = m1;
			}
			return (lo + hi) / 2;
		}
	}
}
