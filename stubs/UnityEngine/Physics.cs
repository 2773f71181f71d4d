// Stand-in for the Unity engine's physics and navigation (see README): box colliders and rays,
// a character controller, trigger boxes (Engine.cs) and a nav mesh agent walking on the floor plane.
namespace UnityEngine
{
	// Every collider is a box about its object's position: a box collider's size, or the default
	// character controller's height 2 and radius 0.5.
	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual Vector3 Box {
			get { return new Vector3 (1, 2, 1); }
		}

		internal bool Contains (Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint (point);
			Vector3 size = Box;
			return System.Math.Abs (p.x) <= size.x / 2 + 1e-4f && System.Math.Abs (p.y) <= size.y / 2 + 1e-4f && System.Math.Abs (p.z) <= size.z / 2 + 1e-4f;
		}

		// The distance along the ray to where it enters the box, or -1 when it misses it.
		internal float Intersect (Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint (ray.origin);
			Vector3 d = transform.InverseTransformPoint (ray.origin + ray.direction) - o;
			Vector3 size = Box;
			float[] origin = { o.x, o.y, o.z };
			float[] direction = { d.x, d.y, d.z };
			float[] half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = 0;
			float far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (System.Math.Abs (direction [i]) < 1e-9f) {
					if (System.Math.Abs (origin [i]) > half [i] + 1e-4f) {
						return -1;
					}
					continue;
				}
				float t1 = (-half [i] - origin [i]) / direction [i];
				float t2 = (half [i] - origin [i]) / direction [i];
				near = System.Math.Max (near, System.Math.Min (t1, t2));
				far = System.Math.Min (far, System.Math.Max (t1, t2));
			}
			return near <= far + 1e-5f ? near : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Box {
			get { return size; }
		}
	}

	public class CharacterController : Collider
	{
		public void Move (Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			return Raycast (ray, out hitInfo, Mathf.Infinity, ~(1 << 2));
		}

		// The nearest collider on the layers of the mask that the ray enters.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			float nearest = distance;
			foreach (Collider collider in Object.FindObjectsOfType<Collider> ()) {
				if ((layerMask & (1 << collider.gameObject.layer)) == 0) {
					continue;
				}
				float t = collider.Intersect (ray);
				if (t >= 0 && t <= nearest) {
					nearest = t;
					hitInfo.collider = collider;
					hitInfo.point = ray.origin + ray.direction * t;
				}
			}
			return hitInfo.collider != null;
		}
	}

	// Walks its object straight to the destination at speed while enabled, on the floor plane y = 0.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 destination;
		bool path;
		bool stopped;
		Vector3 currentVelocity;

		public bool hasPath {
			get { return path; }
		}

		public Vector3 velocity {
			get { return currentVelocity; }
		}

		public bool Warp (Vector3 position)
		{
			transform.position = new Vector3 (position.x, 0, position.z);
			path = false;
			currentVelocity = Vector3.zero;
			return true;
		}

		public bool SetDestination (Vector3 target)
		{
			if (!enabled) {
				return false;
			}
			destination = new Vector3 (target.x, 0, target.z);
			path = true;
			stopped = false;
			return true;
		}

		public void Stop (bool stopUpdates = false)
		{
			stopped = true;
			currentVelocity = Vector3.zero;
		}

		internal override void OnEnabledChanged (bool value)
		{
			path = false;
			currentVelocity = Vector3.zero;
		}

		internal override void EngineUpdate ()
		{
			if (!path || stopped) {
				return;
			}
			Vector3 from = transform.position;
			from.y = 0;
			Vector3 to = Vector3.MoveTowards (from, destination, speed * Time.deltaTime);
			transform.position = to;
			currentVelocity = (to - from) / Time.deltaTime;
			if (to == destination) {
				path = false;
				currentVelocity = Vector3.zero;
			}
		}
	}
}
