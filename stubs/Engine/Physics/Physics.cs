// Stand-in for UnityEngine.Physics, RaycastHit and Collision (Unity engine; not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
		public Transform transform => gameObject.transform;
	}

	// A collider in world space: a segment a-b with radius r (sphere, capsule), or a box centred at a
	// with unit axes u and half extents h.
	internal class Shape
	{
		public Vector3 a, b;
		public float r;
		public Vector3[] u;
		public float[] h;
		public Vector3 Mid => u == null ? (a + b) * 0.5f : a;
		public float Reach => u == null ? (b - a).magnitude * 0.5f + r : new Vector3(h[0], h[1], h[2]).magnitude;
		public float Proj(Vector3 l) => h[0] * Mathf.Abs(Vector3.Dot(u[0], l)) + h[1] * Mathf.Abs(Vector3.Dot(u[1], l)) + h[2] * Mathf.Abs(Vector3.Dot(u[2], l));

		// Closest point of the segment or of the solid box to p.
		public Vector3 Closest(Vector3 p)
		{
			if (u == null) { var ab = b - a; float l = ab.sqrMagnitude; return l < 1e-9f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l); }
			var q = a;
			for (int i = 0; i < 3; i++) q += u[i] * Mathf.Clamp(Vector3.Dot(p - a, u[i]), -h[i], h[i]);
			return q;
		}

		// Signed distance from p to the surface (negative inside) and the outward normal there.
		public float Dist(Vector3 p, out Vector3 n)
		{
			var d = p - Closest(p); float m = d.magnitude;
			n = m > 1e-5f ? d / m : Vector3.up;
			if (m > 1e-5f || u == null) return m - r;
			float pen = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float x = Vector3.Dot(p - a, u[i]), e = h[i] - Mathf.Abs(x);
				if (e < pen) { pen = e; n = x < 0f ? -u[i] : u[i]; }
			}
			return -pen;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		const float Skin = 0.01f, Bounce = 0.5f, BounceThreshold = 2f, Friction = 0.6f;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		class Contact { public Collider a, b; public Vector3 va, vb; public bool trigger, stay; }
		static Dictionary<(Collider, Collider), Contact> touching = new Dictionary<(Collider, Collider), Contact>();

		static bool Dynamic(Rigidbody r) => r && !r.isKinematic;
		static float Sq(float x) => x * x;

		// Components of this type on live, active scene objects.
		static List<T> Live<T>()
		{
			var l = new List<T>();
			foreach (var g in EngineLoop.objects)
				if (!g.destroyed && !g.asset && g.activeInHierarchy) foreach (var c in g.components) if (c is T t) l.Add(t);
			return l;
		}
		static List<Rigidbody> Bodies() => Live<Rigidbody>();
		static List<Collider> Colliders(int mask) => Live<Collider>().FindAll(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0);

		// One physics step: integrate the bodies, push them out of what they touch, then send the contact messages.
		public static void Simulate(float step)
		{
			if (step <= 0f) return;
			var bodies = Bodies();
			foreach (var body in bodies) body.Integrate(step);
			var cols = Colliders(AllLayers);
			var rbs = cols.ConvertAll(c => c.attachedRigidbody);
			var shapes = cols.ConvertAll(c => c.Shape());
			var now = new Dictionary<(Collider, Collider), Contact>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = rbs[i], rb = rbs[j];
					bool trig = a.isTrigger || b.isTrigger, da = Dynamic(ra), db = Dynamic(rb);
					if (ReferenceEquals(ra, rb) || !trig && !da && !db) continue;
					Shape sa = shapes[i], sb = shapes[j];
					if ((sa.Mid - sb.Mid).sqrMagnitude > Sq(sa.Reach + sb.Reach + Skin)) continue;
					float depth = Depth(sa, sb, out var n);
					if (depth < -Skin) continue;
					var c = new Contact { a = a, b = b, trigger = trig, va = ra ? ra.v : Vector3.zero, vb = rb ? rb.v : Vector3.zero };
					// A collider that turned trigger or solid while touching ends the old pair and starts anew.
					c.stay = Keep((a, b), trig) | Keep((b, a), trig);
					now[(a, b)] = c;
					if (trig || depth <= 0f) continue;
					float ia = da ? 1f / ra.mass : 0f, ib = db ? 1f / rb.mass : 0f, sum = ia + ib;
					if (da) ra.transform.position += n * (depth * ia / sum);
					if (db) rb.transform.position -= n * (depth * ib / sum);
					for (int k = 0; k < cols.Count; k++) if (da && rbs[k] == ra || db && rbs[k] == rb) shapes[k] = cols[k].Shape();
					float vn = Vector3.Dot(c.va - c.vb, n);
					if (vn >= 0f) continue;
					float e = -(1f + (-vn > BounceThreshold ? Bounce : 0f)) * vn / sum;
					if (da) ra.v += n * (e * ia);
					if (db) rb.v -= n * (e * ib);
					// Friction takes up to Friction times that impulse off the sliding speed; a sphere rolls instead.
					var rel = (da ? ra.v : Vector3.zero) - (db ? rb.v : Vector3.zero); var vt = rel - n * Vector3.Dot(rel, n);
					if (!(a is SphereCollider) && !(b is SphereCollider) && vt.sqrMagnitude > 1e-8f)
					{
						float f = Mathf.Min(vt.magnitude / sum, Friction * e) / vt.magnitude;
						if (da) ra.v -= vt * (f * ia);
						if (db) rb.v += vt * (f * ib);
					}
					if (da && db) { ra.WakeUp(); rb.WakeUp(); }
				}
			foreach (var body in bodies) body.Settle();
			var gone = touching;
			touching = now;
			foreach (var c in now.Values) Send(c, c.stay ? "Stay" : "Enter");
			foreach (var c in gone.Values)
			{
				Send(c, "Exit");
				foreach (var col in new[] { c.a, c.b }) { var r = col ? col.attachedRigidbody : null; if (r) r.WakeUp(); }
			}
		}

		static bool Keep((Collider, Collider) pair, bool trig) => touching.TryGetValue(pair, out var old) && old.trigger == trig && touching.Remove(pair);

		// Penetration depth of a into b (negative: apart) and the normal that pushes a out of b.
		static float Depth(Shape a, Shape b, out Vector3 n)
		{
			if (a.u != null && b.u != null) return Sat(a, b, out n);
			if (a.u != null) { float d = Depth(b, a, out n); n = -n; return d; }
			var p = a.Mid;
			for (int k = 0; k < 8; k++) p = a.Closest(b.Closest(p));
			return a.r - b.Dist(p, out n);
		}

		// Two oriented boxes by separating axes: the axis of least overlap.
		static float Sat(Shape a, Shape b, out Vector3 n)
		{
			n = Vector3.up; float best = float.MaxValue; var d = a.a - b.a;
			for (int i = 0; i < 15; i++)
			{
				var l = i < 3 ? a.u[i] : i < 6 ? b.u[i - 3] : Vector3.Cross(a.u[(i - 6) / 3], b.u[(i - 6) % 3]);
				if (l.sqrMagnitude < 1e-6f) continue;
				l = l.normalized; float s = Vector3.Dot(d, l), o = a.Proj(l) + b.Proj(l) - Mathf.Abs(s);
				if (o < best) { best = o; n = s < 0f ? -l : l; }
			}
			return best;
		}

		static void Send(Contact c, string phase)
		{
			Tell(c.a, c.b, c.vb - c.va, c.trigger, phase);
			Tell(c.b, c.a, c.va - c.vb, c.trigger, phase);
		}

		// Messages go to the collider's object and, if it differs, to the object of its rigidbody.
		static void Tell(Collider self, Collider other, Vector3 rel, bool trig, string phase)
		{
			if (!self || !other) return;
			object arg = trig ? other : new Collision { collider = other, rigidbody = other.attachedRigidbody, relativeVelocity = rel };
			string name = (trig ? "OnTrigger" : "OnCollision") + phase;
			var body = self.attachedRigidbody;
			self.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
			if (body && body.gameObject != self.gameObject) body.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> SphereCast(ray.origin, 0f, ray.direction, out hitInfo, maxDistance, layerMask);

		// Marches the sphere along the ray by the distance to each collider; colliders it starts in are not hit.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default; direction = direction.normalized; bool any = false;
			foreach (var c in Colliders(layerMask))
			{
				var s = c.Shape(); float t = 0f, d = s.Dist(origin, out _) - radius, max = any ? hitInfo.distance : maxDistance;
				if (d <= 0f) continue;
				for (int k = 0; k < 200 && d > 1e-3f && t <= max; k++) { t += d; d = s.Dist(origin + direction * t, out _) - radius; }
				if (d > 1e-3f || t > max) continue;
				any = true;
				hitInfo = new RaycastHit { collider = c, distance = t };
			}
			return any;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var r = new List<Collider>();
			foreach (var c in Colliders(layerMask)) if (c.Shape().Dist(position, out _) <= radius) r.Add(c);
			return r.ToArray();
		}
	}
}
