using UnityEngine;

/// <summary>
/// Online battle scene. The code here only uses its way back to the title.
/// </summary>
public class Scene_Online : MonoBehaviour
{
	public void ToTitle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
	}
}
