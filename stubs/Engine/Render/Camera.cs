// Stand-in for UnityEngine.Camera (Unity engine; not available here): projects points for real, draws nothing.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float fixedAspect;

		public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

		// First enabled camera in the scene tagged "MainCamera", else the first enabled one.
		public static Camera main => Find(true) ?? Find(false);
		static Camera Find(bool tagged)
		{
			foreach (var g in EngineLoop.objects)
				if (!g.destroyed && !g.asset && g.activeInHierarchy && (!tagged || g.CompareTag("MainCamera")))
					foreach (var c in g.components) if (c is Camera k && k.enabled && !k.destroyed) return k;
			return null;
		}

		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		public float aspect
		{
			get { Rect p = pixelRect; return fixedAspect > 0f ? fixedAspect : p.width / p.height; }
			set { fixedAspect = value; }
		}

		// Half the view height at distance z in front of the camera.
		float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(v.z);
			Rect r = pixelRect;
			return new Vector3(r.x + (v.x / (h * aspect) + 1f) / 2f * r.width, r.y + (v.y / h + 1f) / 2f * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Rect r = pixelRect;
			float h = HalfHeight(s.z);
			Vector3 v = new Vector3(((s.x - r.x) / r.width * 2f - 1f) * h * aspect, ((s.y - r.y) / r.height * 2f - 1f) * h, s.z);
			return transform.position + transform.rotation * v;
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}
