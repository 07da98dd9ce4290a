// Stand-in of the Unity engine (Physics, colliders, rigidbodies, layers): not Unity, only what the game's scripts call.
// No motion is simulated: contacts are delivered by the host as messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>
		/// In this stub a collider that is not a box is a zero-size box at its object's position,
		/// so a ray hits it only through that point; Unity uses the collider's real shape.
		/// </summary>
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The box scaled and moved with its object; the rotation is ignored.</summary>
		internal override Bounds WorldBounds()
		{
			Vector3 scale = transform.lossyScale;
			Vector3 worldSize = Vector3.Scale(size, scale);
			return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Math.Abs(worldSize.x), Math.Abs(worldSize.y), Math.Abs(worldSize.z)));
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;
		public Vector3 force;
		public Vector3 torque;

		/// <summary>
		/// Forces and torque only add up in these fields and nothing moves the body, unlike Unity,
		/// which applies them at the next physics step.
		/// </summary>
		public void AddForce(Vector3 added) { force += added; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); }
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class ConstantForce : Behaviour
	{
	}

	public class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>Hits on the boxes of enabled colliders of active objects, nearest first; a box holding the origin inside is passed over (a ray starting on a face hits it).</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Engine.Find(typeof(Collider)).Cast<Collider>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Bounds box = collider.WorldBounds();
				if (Inside(box, origin) || !Enter(box, origin, dir, out float distance) || distance > maxDistance) continue;
				hits.Add(new RaycastHit { point = origin + dir * distance, distance = distance, collider = collider });
			}
			// Sorted nearest first here; Unity's RaycastAll returns its hits in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Inside(Bounds box, Vector3 p)
		{
			return p.x > box.min.x && p.x < box.max.x && p.y > box.min.y && p.y < box.max.y && p.z > box.min.z && p.z < box.max.z;
		}

		static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float distance)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = RaycastAll(origin, direction, maxDistance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}
	}
}
