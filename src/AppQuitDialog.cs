/*
 * Shows and hides a quit-confirmation panel with a house-ad image and link. Escape, OnDisable,
 * Hide and the cancel button all go through Show, which ignores any call made within a 0.1 s
 * cooldown of the last toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppQuitDialog : MonoBehaviour
{
	[SerializeField, Header("ダイアログアンカー")]
	private GameObject dialogAnchor;
	[SerializeField, Header("広告画像")]
	private RawImage adImage;

	private string showAdUrl;

	private float pushInterval = 0.1f;

	private bool isShow;
	/// <summary>
	/// 自社広告用画像
	/// </summary>
	private Texture adTex;
	/// <summary>
	/// 自社広告用リンクURL
	/// </summary>
	private string adUrl;

	[SerializeField, Header("ボタン")]
	private Button[] btnTex;
	[SerializeField, Header("ボタンテキスト")]
	private Text[] btnText;

	private void Update()
	{
		pushInterval -= Time.deltaTime;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Show(false);
		}
	}

	public void Show(bool _show)
	{
		if (pushInterval > 0.0f)
		{
			return;
		}
		// Acts only on a real change. When it acts, it also copies the texture and URL last given
		// to SetHouseAdData, so a later SetHouseAdData call appears only at the next toggle.
		if (isShow == !_show)
		{
			dialogAnchor.SetActive(_show);
			isShow = _show;
			adImage.texture = adTex;
			showAdUrl = adUrl;
			pushInterval = 0.1f;
		}
	}

	//非アクティブの時に消す
	private void OnDisable()
	{
		Show(false);
	}

	//ダイアログを隠す
	public void Hide()
	{
		Show(false);
	}
	/// <summary>
	/// 外部から完全自社広告画像を反映するための関数
	/// </summary>
	/// <param name="_tex"></param>
	/// <param name="_url"></param>
	public void SetHouseAdData(Texture _tex, string _url)
	{
		adTex = _tex;
		adUrl = _url;
	}
	//自社広告ボタンが押された時のイベント
	public void ClickAdBtn()
	{
		Debug.Log("ClickAdBtn");
		// Opens the URL copied at the last toggle, not the latest adUrl.
		Application.OpenURL(showAdUrl);
	}
	//キャンセルボタンが押された時のイベント
	public void ClickCancelBtn()
	{
		Debug.Log("ClickCancelBtn");
		Hide();
	}
	//アプリ終了ボタンが押された時のイベント
	public void ClickAppQuitBtn()
	{
		Debug.Log("ClickAppQuitBtn");
		Application.Quit();
	}
}
