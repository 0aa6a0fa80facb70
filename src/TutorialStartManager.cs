using UnityEngine;

/// <summary>
/// The panel that the title shows on first start-up: its button (or the back key) starts the
/// tutorial.
/// </summary>
public class TutorialStartManager : MonoBehaviour
{
	void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickStartBtn();
	}

	public void ClickStartBtn()
	{
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd) return;
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		gameObject.SetActive(false);
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
