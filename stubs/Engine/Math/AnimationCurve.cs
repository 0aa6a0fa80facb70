// Stand-in for UnityEngine.AnimationCurve and Keyframe (Unity engine; not available here).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{ this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => (Keyframe[])k.Clone();
			set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (p, q) => p.time.CompareTo(q.time)); }
		}

		// Clamped outside the keys; cubic Hermite between them.
		public float Evaluate(float t)
		{
			if (k.Length == 0) return 0f;
			if (t <= k[0].time) return k[0].value;
			int i = 1;
			while (i < k.Length && k[i].time < t) i++;
			if (i == k.Length) return k[i - 1].value;
			Keyframe a = k[i - 1], b = k[i];
			float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (3 * s2 - 2 * s3) * b.value + (s3 - s2) * dt * b.inTangent;
		}

		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float m = t1 == t0 ? 0f : (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0f, m), new Keyframe(t1, v1, m, 0f));
		}
	}
}
