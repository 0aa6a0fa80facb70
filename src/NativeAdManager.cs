/*
 * Drives a native-ad panel that doubles as a timed loading screen. LoadStart sets a random
 * duration, and Update fills the gauge along a random curve until that time runs out, then swaps
 * in the finished graphics and lets the start button pulse. ClickStart works only after loading
 * ends and while this panel holds the top layer, and it runs the stored callback after a delay.
 * Show toggles the panel, its layer and the bottom banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeAdManager : MonoBehaviour
{
	[Header("タイトル")]
	public Text adTitle;
	[Header("説明")]
	public Text adDescription;
	[Header("画像")]
	public RawImage adTex;
	//読み込みの秒数保持
	private float LOAD_TIME;
	private float loadTime;
	private bool isLoad;

	private System.Action callBack;

	//ゲージの動く動作
	[SerializeField, Header("ゲージ画像")]
	public Image gaugeTex;

	//アニメーションの動作
	[SerializeField]
	private System.Collections.Generic.List<AnimationCurve> animetionCarve = new System.Collections.Generic.List<AnimationCurve>();
	/// <summary>
	/// Index into animetionCarve chosen in LoadStart; when gaugeTex is set, the list must hold at
	/// least one curve, because Update evaluates it on every loading frame.
	/// </summary>
	private int animetionCarveNo;

	//広告ボタン
	[Header("広告ボタン")]
	public Image adButton;
	//スタートボタン
	[SerializeField, Header("スタートボタン")]
	private Image startButton;
	//スタートボタンのテキスト画像
	[SerializeField, Header("スタートボタンテキスト画像")]
	private Image startButtonText;
	//ロードテキスト
	[SerializeField, Header("ロードテキスト(読込中)")]
	private Image loadingTextNow;
	[SerializeField, Header("ロードテキスト(読込完了)")]
	private Image loadingTextEnd;
	//見出し背景
	[SerializeField, Header("見出し背景(読込中)")]
	private Image headLineNow;
	[SerializeField, Header("見出し背景(読込完了)")]
	private Image headLineEnd;

	//今の自社広告のナンバー
	private int houseAdNo;
	//自社広告のクリック先を指定するやつ
	private System.Action adClickEvent;

	private Color colorTemp;

	//先行後攻決めの処理
	[SerializeField, Header("先行後攻ルーレット")]
	private TurnOrderRouletteManager rouletteManager;

	//差し替え用
	[SerializeField, Header("差し替え用スタートボタン画像")]
	private Sprite[] startTex;
	[SerializeField, Header("差し替え用スタートボタンテキスト")]
	private Sprite[] startText;

	//ネイティブオブジェクト（Off以外の場合にも扱う）
	[SerializeField, Header("ネイティブオブジェクト")]
	private GameObject nativeObj;

	void OnDisable()
	{
		CancelInvoke();
	}
	/// <summary>
	/// Has no body; it serves as the marker that IsActive compares with the current layer close
	/// callback.
	/// </summary>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
	}
	//ネイティブ広告用の空レイヤーを作成
	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	bool IsActive()
	{
		SceneManager.LayerClose _layerClose = SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack();
		return (_layerClose == LayerEnd);
	}

	// Update is called once per frame
	void Update()
	{
		//読み込み開始時からのタイマー
		//loadStartがTrueなどのときはストップ
		if (isLoad)
		{
			//時間計測
			loadTime += Time.deltaTime;

			//もし設定秒数を超えたら
			if (loadTime >= LOAD_TIME)
			{
				//無駄に計測しないように終了時間を超えないように抑制
				loadTime = LOAD_TIME;
				// Clearing isLoad stops further timing, so this branch runs once per LoadStart.
				// While loading is still running, the gauge shows the curve at loadTime /
				// LOAD_TIME: 3 s into a 6 s load evaluates it at 0.5.
				isLoad = false;

				if (startButton != null)
				{
					//カラーがおかしくなったのを元に戻す
					colorTemp = ColorPalet.white;
					startButton.color = colorTemp;
					startButtonText.color = colorTemp;


					//スプライトも変更
					startButton.sprite = startTex[1];
					// Index 1 holds the finished sprites and index 0 the loading ones, so both
					// arrays need at least two entries. The button then pulses between scale 1 and
					// 1.1 every 0.5 s until LoadStart stops it.
					startButtonText.sprite = startText[1];

					//拡大縮小を繰り返すように変更
					iTween.ScaleTo(startButton.gameObject, iTween.Hash(
						"x", 1.1,
						"y", 1.1,
						"time", 0.5f,
						"islocal", true,
						"EaseType", iTween.EaseType.linear,
						"looptype", iTween.LoopType.pingPong
					));
				}

				if (loadingTextNow != null)
				{
					loadingTextNow.gameObject.SetActive(false);
					headLineNow.gameObject.SetActive(false);
				}

				if (loadingTextEnd != null)
				{
					loadingTextEnd.gameObject.SetActive(true);
					headLineEnd.gameObject.SetActive(true);
				}
				//ゲージがあればこちらも更新
				if (gaugeTex != null)
				{
					//満タンになるようにする
					gaugeTex.fillAmount = 1.0f;
				}
			}
			else
			{//読込中
				//ゲージがあればこちらも更新
				if (gaugeTex != null)
				{
					//ゲージの更新
					gaugeTex.fillAmount = animetionCarve[animetionCarveNo].Evaluate(loadTime / LOAD_TIME);
				}
			}
		}
	}

	//読み込みを始める
	public void LoadStart(System.Action _callBack = null)
	{
		//コールバック指定
		callBack = _callBack;
		//時間初期化
		loadTime = 0.0f;
		//読み込み開始
		isLoad = true;

		//デバッグかどうかで読み込み秒数を変化させる
		if (DebugManager.Instance.IsDebug())
		{
			// Debug mode shortens the wait to 0.1 s; otherwise Random.Range(float, float) gives a
			// duration between 5 and 7 s, which the roulette also receives.
			LOAD_TIME = 0.1f;
		}
		else
		{
			//読み込み時間設定
			LOAD_TIME = UnityEngine.Random.Range(5.0f, 7.0f);
		}
		//シークバー動かし方をランダム選択
		animetionCarveNo = UnityEngine.Random.Range(0, animetionCarve.Count);

		//ボタン表示時に回っていたアニメーションを一度止める
		iTween.Stop(startButton.gameObject, "scale");
		//カラー戻す
		colorTemp = ColorPalet.gray;
		startButton.color = colorTemp;
		startButtonText.color = colorTemp;
		//ボタンのスプライトを始まる前の状態のやつに変更
		startButton.sprite = startTex[0];
		startButtonText.sprite = startText[0];
		//サイズも始まる前の状態に戻す
		startButton.transform.localScale = Vector3.one;

		//ロード完了時の各テキストを隠す
		loadingTextEnd.gameObject.SetActive(false);
		headLineEnd.gameObject.SetActive(false);
		//読み込み中を表示
		loadingTextNow.gameObject.SetActive(true);
		headLineNow.gameObject.SetActive(true);

		//ルーレット部を始動
		if (rouletteManager != null)
		{
			//ルーレット始動
			rouletteManager.StartRoulette(LOAD_TIME);
		}
	}

	//ネイティブ広告を出す
	public void Show(bool _flg = true, bool _openLayer = false)
	{
		//ゲージ初期化
		if (gaugeTex != null)
		{
			// Every Show call, including Show(false), resets the gauge and the loading graphics,
			// so a panel shown again starts in the loading state.
			gaugeTex.fillAmount = 0.0f;
		}

		//もしロード中だったら
		if (loadingTextNow != null)
		{
			//ロード中用のものを表示
			loadingTextNow.gameObject.SetActive(true);
			headLineNow.gameObject.SetActive(true);
		}

		//もしロードテキストがあったら
		if (loadingTextEnd != null)
		{
			//ロード完了時用のものを非表示
			loadingTextEnd.gameObject.SetActive(false);
			headLineEnd.gameObject.SetActive(false);
		}
		//自分を表示
		gameObject.SetActive(_flg);
		//レイヤ作成
		if(_openLayer)
		{
			// Opening a layer registers LayerEnd. When hiding, the layer is closed only if this
			// panel's marker is still the top callback, so another screen's layer is left alone.
			OpenLayer();
		}
		else if (!_flg && IsActive())
		{
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}
		//ネイティブ広告表示
		SetNativeObjActive(true);
		//バナー広告を非表示にする
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, !_flg);
	}
	//ネイティブ広告本体
	public void SetNativeObjActive(bool _isActive)
	{
		if (nativeObj != null)
		{
			nativeObj.SetActive(_isActive);
		}
	}

	//表示中か
	public bool IsShow()
	{
		return (gameObject.activeSelf);
	}

	//（スタートボタン押したとき）閉じる用の
	public void ClickStart()
	{
		// Ignored unless this panel holds the top layer; even then the press counts only once
		// loadingTextEnd is visible, which Update turns on when loading ends.
		if (!IsActive()) { return; }

		//ロード終了していたら
		if (loadingTextEnd.gameObject.activeSelf)
		{
			//ボタンでのSE再生
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
			//完了時の関数
			StartCoroutine(_CallBack());
		}
	}
	public System.Collections.IEnumerator _CallBack()
	{
		//ちょっと待機
		yield return new WaitForSeconds(0.15f);
		// Runs 0.15 s after the press; deactivating the GameObject during the wait stops the
		// coroutine, so the callback is not run.
		if (callBack != null)
		{
			callBack();
		}
	}

	/// <summary>
	/// 自社広告クリック設定用
	/// </summary>
	/// <param name="_url"></param>
	public void SetHouseAdClickListener(string _url)
	{
		// Clears existing listeners before adding, so repeated calls replace the URL instead of
		// stacking clicks. The image opens the link at once, while adButton goes through
		// ClickCheck; both need a Button component on the same object.
		UnityEngine.Debug.Log("自社広告用クリックイベント設定");
		//ネイティブ広告のボタン
		if (adTex != null)
		{
			//クリックイベント解除
			adTex.GetComponent<Button>().onClick.RemoveAllListeners();
			//イベントを設定
			adTex.GetComponent<Button>().onClick.AddListener(() =>
			{
				UnityEngine.Debug.Log("クリック");
				Application.OpenURL(_url);
			});
		}
		//広告用ボタン
		if (adButton != null)
		{
			//クリックイベント解除
			adButton.GetComponent<Button>().onClick.RemoveAllListeners();
			//イベントを設定
			adButton.GetComponent<Button>().onClick.AddListener(() =>
			{
				UnityEngine.Debug.Log("クリック");
				ClickCheck(_url);
			});
		}
	}

	/// <summary>
	/// 画ｎ食うクリックでスクロール中のタイトル送っちゃった時の対策
	/// </summary>
	/// <param name="_url"></param>
	public void ClickCheck(string _url)
	{
		// Uses the same layer check as ClickStart; the URL opens 0.4 s after the sound and is
		// dropped if the panel is deactivated first.
		if (!IsActive()) return;

		//ボタンでのSE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		//完了時の関数
		StartCoroutine(_ClickCheck(_url));
	}

	System.Collections.IEnumerator _ClickCheck(string _url)
	{
		//ちょっと待機
		yield return new WaitForSeconds(0.4f);

		Application.OpenURL(_url);
	}

	/// <summary>
	/// 閉じるボタンクリック（おおもとの広告を変えたりしない）（パネルに被せて広告を置く想定）
	/// </summary>
	public void ClickClose()
	{
		//表示OFF
		Show(false);

		//ボタンでのSE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
