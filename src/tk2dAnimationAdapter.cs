using UnityEngine;

/// <summary>
/// Runs in edit mode as well, so animated color and scale show in the editor.
/// </summary>
[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
	private tk2dBaseSprite sprite;
	private tk2dTextMesh textMesh;
	private Color color = Color.white;
	private Vector3 scale = Vector3.one;

	// Fields we read/write onto to drive color/scale
	public Color textColor = Color.white;
	public Vector3 textScale = Vector3.one;

	void Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		textMesh = GetComponent<tk2dTextMesh>();

		if (sprite != null)
		{
			color = sprite.color;
			scale = sprite.scale;
		}
		if (textMesh != null)
		{
			textColor = textMesh.color;
			textScale = textMesh.scale;
		}
	}
	void LateUpdate()
	{
		DoUpdate();
	}
	void DoUpdate()
	{
		// Rebuild the sprite when its color / scale has changed, and push color / scale onto the text mesh.
		// This allows this class to be used as a simple adapter to integrate with Unity animations
		if (sprite != null)
		{
			// The sprite is rebuilt only when its color or scale has changed since the last build.
			if (sprite.color != color || sprite.scale != scale)
			{
				color = sprite.color;
				scale = sprite.scale;
				sprite.Build();
			}
		}
		if (textMesh != null)
		{
			// For text the public textColor and textScale fields are the source of truth, so
			// animations drive those fields and they are pushed onto the mesh.
			if (textMesh.color != textColor || textMesh.scale != textScale)
			{
				textMesh.color = textColor;
				textMesh.scale = textScale;
				textMesh.Commit();
			}
		}
	}
}
