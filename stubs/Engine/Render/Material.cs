// Stand-in for UnityEngine.Material (Unity engine; not available here): keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;   // the renderer that made this material as its own instance

		public int renderQueue = 2000;
		public Texture mainTexture;

		public Material() { colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			renderQueue = source.renderQueue;
			mainTexture = source.mainTexture;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
		public void SetColor(string name, Color value) { colors[name] = value; }
	}
}
