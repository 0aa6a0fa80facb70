// Stand-in for UnityEngine.Screen (Unity engine; not available here).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
	}
}
