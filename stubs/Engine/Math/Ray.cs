// Stand-in for UnityEngine.Ray (Unity engine; not available here).
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 d;
		public Vector3 origin;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; d = direction.normalized; }
		public Vector3 direction { get => d; set => d = value.normalized; }
		public override string ToString() => $"Origin: {origin}, Dir: {d}";
	}
}
