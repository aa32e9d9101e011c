// Stand-in for the Unity engine (not Unity's code): plain physics. Every collider is an axis-aligned box,
// rotation and scale ignored; there are no forces, only CharacterController.Move, rays and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		internal abstract Vector3 Offset { get; }
		internal abstract Vector3 Half { get; }
		internal Vector3 Min => transform.position + Offset - Half;
		internal Vector3 Max => transform.position + Offset + Half;
		internal bool Moves => this is CharacterController || GetComponent<Rigidbody>() != null;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Offset => center;
		internal override Vector3 Half => size / 2f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Vector3 Offset => center;
		internal override Vector3 Half => new Vector3(radius, Math.Max(height / 2f, radius), radius);
	}

	public class Rigidbody : Component { }

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public bool isGrounded { get; private set; }

		internal override Vector3 Offset => center;
		internal override Vector3 Half => new Vector3(radius, Math.Max(height / 2f, radius), radius);

		// Moves along y, then x, then z, stopping at the first solid box met on each axis. A box
		// up to 0.1 into the controller's feet still counts as ground, so a rising floor lifts it.
		public void Move(Vector3 motion)
		{
			isGrounded = false;
			var hits = new List<ControllerColliderHit>();
			List<Collider> solids = Engine.Live<Collider>().FindAll(c => c.gameObject != gameObject && !c.isTrigger);
			foreach (int a in new[] { 1, 0, 2 })
			{
				float d = motion[a];
				if (d == 0f)
					continue;
				Vector3 min = Min, max = Max;
				Collider met = null;
				foreach (Collider c in solids)
				{
					if (!Physics.Overlap(min, max, c.Min, c.Max, a))
						continue;
					if (d > 0f && max[a] <= c.Min[a] + 1e-3f && max[a] + d > c.Min[a])
						d = c.Min[a] - max[a];
					else if (d < 0f && min[a] >= c.Max[a] - (a == 1 ? 0.1f : 1e-3f) && min[a] + d < c.Max[a])
						d = c.Max[a] - min[a];
					else
						continue;
					met = c;
				}
				Vector3 step = Vector3.zero;
				step[a] = d;
				transform.position += step;
				if (met == null)
					continue;
				isGrounded |= a == 1 && motion.y < 0f;
				Vector3 p = transform.position + center;
				for (int i = 0; i < 3; i++)
					p[i] = Mathf.Clamp(p[i], met.Min[i], met.Max[i]);
				hits.Add(new ControllerColliderHit(met, p));
			}
			foreach (ControllerColliderHit hit in hits)
				Engine.SendAll(gameObject, "OnControllerColliderHit", hit);
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Vector3 point { get; }

		internal ControllerColliderHit(Collider collider, Vector3 point)
		{
			this.collider = collider;
			this.point = point;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.Layers, layerName); }
	}

	public static class Physics
	{
		public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);

		// Boxes that share more than a touch on every axis but the one skipped (-1: none skipped).
		internal static bool Overlap(Vector3 min, Vector3 max, Vector3 min2, Vector3 max2, int skip = -1)
		{
			for (int i = 0; i < 3; i++)
				if (i != skip && (min[i] >= max2[i] - 1e-4f || max[i] <= min2[i] + 1e-4f))
					return false;
			return true;
		}

		internal static bool Overlap(Collider a, Collider b) { return Overlap(a.Min, a.Max, b.Min, b.Max); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest non-trigger box on a layer of the mask; a box that holds the origin is skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				Vector3 min = c.Min, max = c.Max;
				if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0 || Inside(origin, min, max))
					continue;
				float near = 0f, far = best;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(direction[i]) < 1e-9f)
					{
						if (origin[i] < min[i] || origin[i] > max[i])
							near = float.MaxValue;
						continue;
					}
					float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > far || near > best)
					continue;
				best = near;
				hitInfo.point = origin + direction * near;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		// Every collider, triggers too, whose box comes within the radius of the centre.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.Live<Collider>().Where(c =>
			{
				Vector3 p = position;
				for (int i = 0; i < 3; i++)
					p[i] = Mathf.Clamp(p[i], c.Min[i], c.Max[i]);
				return Vector3.Distance(p, position) <= radius;
			}).ToArray();
		}
	}
}
