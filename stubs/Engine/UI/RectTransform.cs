// Stand-in for UnityEngine.RectTransform (Unity engine; not available here). Anchors are not modelled:
// anchoredPosition is the local x/y and rect is centred on the pivot.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect => new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y);
	}
}
