/*
 * Colours one component on its own object with a fixed orange main colour when the object awakes.
 * The objType set in the inspector chooses which component is looked up and how the colour is
 * applied. objTypeName holds labels in the same order as the enum, and both it and the colour are
 * exposed through read-only properties.
 */
using UnityEngine;
using ym;
using TMPro;
using UnityEngine.UI;

public class MainColorSetting : MonoBehaviour {

	//タイプ
	public enum ObjectType {
		NONE	= 0,			//なし
		CAMERA,					//カメラ
		TK2D,					//2D
		TEXT_MESH_PRO,			//TextMeshPro
		SPRITE_RENDERER,		//SpriteRenderer
		UGUI_IMAGE,				//uGUIのImage
		RENDERER,				//レンダラー
		GUI_TEXTURE,			//GUIテクスチャ
		GUI_TEXT,				//GUIテキスト
		TEXT_MESH,				//テキストメッシュ
		LIGH,					//ライト
		NUM,
	};

	public ObjectType objType = ObjectType.NONE;             //タイプ
	/// <summary>
	/// Eleven labels that match NONE through LIGH by position; NUM has no entry, so indexing with
	/// it falls outside the array.
	/// </summary>
	string[] objTypeName = 
	{
		"なし",
		"Camera",
		"tk2d系",
		"TextMeshPro",
		"SpriteRenderer",
		"uGUI Image",
		"Renderer",
		"GUI Texture",
		"GUI Text",
		"TextMesh",
		"Ligh"
	};
	//メインカラー
	Color mainColor = new Color32 (255, 114, 0, 255);

	public string[] ObjTypeName {
		get {
			return objTypeName;
		}
	}

	public Color MainColor {
		get {
			return mainColor;
		}
	}

	private void Awake() {
		// NONE and NUM match no case, so nothing is coloured; if the chosen type's component is
		// missing, the assignment fails on the lookup's result.
		switch ( objType ) {
		case ObjectType.CAMERA:
				//カメラコンポーネント
			Camera camera = this.GetComponent<Camera>();
			camera.backgroundColor = mainColor;
			break;

		case ObjectType.TK2D:
				//tk2dスプライトコンポーネント
			var tk2d = this.GetComponent<tk2dBaseSprite>();
			tk2d.color = mainColor;
			break;

		case ObjectType.TEXT_MESH_PRO:
			//テキストメッシュプロコンポーネント
			var textMeshPro = this.GetComponent<TextMeshPro>();
			textMeshPro.color = mainColor;
			break;

		case ObjectType.SPRITE_RENDERER:
			//SpriteRendererコンポーネント
			var spriteRenderer = this.GetComponent<SpriteRenderer>();
			spriteRenderer.color = mainColor;
			break;

		case ObjectType.UGUI_IMAGE:
			//ImageComponent
			var uGUIimage = this.GetComponent<Image>();
			uGUIimage.color = mainColor;
			break;

		case ObjectType.RENDERER:
			//RendererComponent
			var renderer = this.GetComponent<Renderer>();
			// Goes through Renderer.material, which gives this renderer its own material instance,
			// so other objects sharing the material keep their colour.
			renderer.material.color = mainColor;
			break;

		case ObjectType.GUI_TEXTURE:
			//GUITextureComponent
			var guiTexture = this.GetComponent<GUITexture >();
			guiTexture.color = mainColor;
			break;
		case ObjectType.GUI_TEXT:
			//GUITextComponent
			var guiText = this.GetComponent<GUIText>();
				guiText.material.color = mainColor;
			break;

		case ObjectType.TEXT_MESH:
				//TextMeshComponent
			TextMesh textMesh = this.GetComponent<TextMesh>();
			textMesh.color = mainColor;
			break;

		case ObjectType.LIGH:
			//LightComponent
			var light = this.GetComponent<Light>();
			light.color = mainColor;
			break;
		}
	}
}
