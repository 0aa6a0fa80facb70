/*
 * Shows a modal dialog over a faded background as soon as the component starts, and hides it again
 * through the scene manager's layer-close mechanism. Open registers LayerEnd as the current
 * layer's close callback and starts two tweens: a background fade and a dialog scale-up. The
 * tween's end callback, OpenComplete, then allows ClickReturnButton to run Close. CloseComplete
 * runs when the closing tween ends; it hides everything and tells the scene manager the layer has
 * closed.
 */
using UnityEngine;

public class ApologyDialog : MonoBehaviour
{
	[SerializeField]
	[Header("背景")]
	private tk2dSpriteController backGround;

	[SerializeField]
	[Header("ダイアログ")]
	private GameObject dialog;

	[SerializeField]
	[Header("ヘルプ開閉時間")]
	private float OPEN_TIME = 0.5f;
	[SerializeField]
	[Header("背景フェードAlpha値")]
	private float FADE_ALPHA = 0.5f;
	/// <summary>
	/// Scratch color shared by Open and Close: the background's current color with only alpha
	/// replaced, so the tween changes opacity but keeps the tint.
	/// </summary>
	private Color colorTemp;
	/// <summary>
	/// True from the start of Open or Close until the matching tween end callback, and
	/// ClickReturnButton ignores input while it is set.
	/// </summary>
	private bool isDialogAnimation;
	[SerializeField]
	[Header("ライト")]
	private GameObject directionalLight;


	private void Start()
	{
		Open();
	}


	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickReturnButton();
	}

	private void OpenLayer()
	{
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		// Delegate equality, so this is true only while this instance's LayerEnd is the callback
		// the scene manager currently reports.
		return (SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd);
	}

	// ダイアログを出す
	public void Open()
	{
		// IsOpen reads the background's active state, so calling Open while the dialog is shown
		// does not register a second close callback.
		if (IsOpen()) return;
		OpenLayer();
		isDialogAnimation = true;
		//tweenバグのため、止める
		iTween.Stop(backGround.gameObject);
		colorTemp = backGround.SpriteColor;
		// The fade runs for half of OPEN_TIME (0.25 s with the default 0.5) while the scale tween
		// runs the full time.
		colorTemp.a = FADE_ALPHA;
		backGround.gameObject.SetActive(true);
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f
		));
		//tweenバグのため、止める
		iTween.Stop(dialog);
		// Scale is reset to zero before activation so the easeOutBack tween always grows the
		// dialog from nothing.
		dialog.transform.SetLocalScale(0f, 0f, 1f);
		dialog.SetActive(true);
		iTween.ScaleTo(dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"
		));

		directionalLight.SetActive(true);
	}

	// ダイアログを出し終わったことを通知して、ボタンが押せるようにする
	public void OpenComplete()
	{
		isDialogAnimation = false;
		Debug.Log("OpenComplete");
	}

	// ダイアログを消す
	public void ClickReturnButton()
	{
		if(!IsActive()) return;
		// These guards belong here because Close itself checks nothing.
		if (IsOpen() == false) return;
		if (isDialogAnimation == true) return;
		Close();
	}

	public void Close()
	{
		isDialogAnimation = true;

		//tweenバグのため、止める
		iTween.Stop(backGround.gameObject);
		colorTemp = backGround.SpriteColor;
		colorTemp.a = 0f;
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, OPEN_TIME
		));

		//tweenバグのため、止める
		iTween.Stop(dialog);
		dialog.transform.SetLocalScale(1f, 1f, 1f);
		iTween.ScaleTo(dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"
		));
	}

	// ダイアログを消し終わったことを通知して、ボタンが押せるようにする
	private void CloseComplete()
	{
		// The background is hidden only here, so IsOpen stays true until the closing animation has
		// finished.
		backGround.gameObject.SetActive(false);
		isDialogAnimation = false;

		directionalLight.SetActive(false);
		SceneManager.Instance.CloseComplete();
	}

	// ダイアログが出ているか
	public bool IsOpen()
	{
			return (backGround.gameObject.activeSelf);
	}
}
