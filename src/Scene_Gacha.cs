/*
 * Runs the capsule-draw scene as a state machine on StateBaseClass, where SetState pairs an init
 * method with a per-frame method. Resume registers the layer-close callback, starts the music,
 * picks the first state and calls ResetScene, which sends the wandering characters along random
 * paths and gives them random names. The pull buttons charge points, roll the prize with
 * DecisionGachaItem and save it at once. The camera move and throwing states then lead to capsules
 * opening and results showing. The prize fields, isRareDecision, rarity and fiveCapsuleNo are
 * shared state that the result display reads through the public getters.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガチャシーン.
/// </summary>
public class Scene_Gacha : StateBaseClass {
    /// <summary>
    /// Set by DecisionGachaItem on every draw. CheckGetItemType, GetGetItemType and the five-pull
    /// recording switch all read it, so after a five-pull it holds only the type of the fifth draw.
    /// </summary>
    private GetItemType getItemType;

	// 5連ガチャ時のアイテム数
	public const int FIVE = 5;

	// ガチャカプセル
	[SerializeField,Header("カプセルオブジェクト")] private GachaCapsule[] capsuleObj = new GachaCapsule[FIVE];

	// ガチャポケット
	public static readonly string TAG_GACHA_POCKET = "GachaPocket";
	// ガチャ箱
	public const string TAG_GACHA_BOX = "GachaBox";

	// ガチャ機械
	public const string TAG_GACHA_PIN = "GachaPin";
	// ガチャ機械のくるくる部分
	public const string TAG_GACHA_ROTOR = "GachaRotor";

	// カプセルカラータイプ
	public enum CapsuleColorType {
		// 通常カラー
		NORMAL = 0,
		// レアカウラー
		RARE,
	}
	private CapsuleColorType capsuleColorType;

	/// <summary>
	/// リザルト.
	/// </summary>
	[SerializeField,Header("リザルト")] private GachaResult result;
	// 取得したアイテム番号
	public int getItemNo = 0;
	// 取得したユニフォーム番号
	public int getUniformNo = 0;
	// 取得したフォーメーション番号
	public int getFormationNo = 0;
	// 取得アイテムの種類
	public enum GetItemType {
		// アイテム
		ITEM = 0,
		// ユニフォーム
		UNIFORM,
		// フォーメーション
		FORMATION,
		// 最大値
		MAX,
	}

	/// <summary>
	/// プレイポイント
	/// </summary>
	public const int PLAY_POINT = 500;
	/// <summary>
	/// A five-pull costs 2200, which is 300 less than five single pulls at 500 each (2500).
	/// </summary>
	public const int PLAY_POINT_FIVE = 2200;

	/// <summary>
	/// When true, Start1TimeGacha and Start5TimeGacha skip both the point check and the point
	/// deduction.
	/// </summary>
	public bool PLAY_FREE = false;

	/// <summary>
	/// 取得したアイテムのレアリティ
	/// </summary>
	private GameDataParams.Rarity rarity;

	// 5連ガチャ時のアイテムデータ
	public class GachaItem {
		// アイテム種類
		public GetItemType itemType;
		// アイテム番号
		public int itemNo;
		// レアアイテムかどうか
		public bool isRare;

		public GachaItem(GetItemType _itemType, int _itemNo, bool _isRare) {
			itemType = _itemType;
			itemNo = _itemNo;
			isRare = _isRare;
		}
	}
	/// <summary>
	/// Start5TimeGacha fills one entry per draw, in draw order. The entries stay null until the
	/// first five-pull, so the getters that index this array need a five-pull to have run first.
	/// </summary>
	private GachaItem[] getItemFive = new GachaItem[FIVE];

	/// <summary>
	/// カメラ演出用のカメラ
	/// </summary>
	[SerializeField,Header("カメラルート")] private Transform stageCameraRoot;
	[SerializeField,Header("カメラ")] private Camera stageCamera;
	// カメラ移動用のアンカー
	[SerializeField,Header("カメラ移動アンカー")] private Transform[] cameraMoveAnchor;
	// カメラのスピード
	private float[] CameraMoveTime = new [] {
		0.5f,
		2.5f,
	};

	/// <summary>
	/// ガチャキャラオブジェクト
	/// </summary>
	[SerializeField,Header("キャラオブジェクト")] private GachaCharacter charaObj;
	/// <summary>
	/// The wandering characters. ResetScene gives each one a distinct path from charaMovePath and
	/// one of the first rows of charaNameTable, whose last row belongs to the player. So this array
	/// must not be longer than charaMovePath or than five entries, and targetCharaNameText and
	/// charaAnchor are indexed in parallel with it.
	/// </summary>
	[SerializeField,Header("ターゲットキャラオブジェクト")] private GachaCharacter[] targetCharaObj;
	// キャラ移動パス
	[SerializeField,Header("キャラ移動パス")] private GachaCharaMovePath[] charaMovePath;
	// 5連キャラ移動パス
	[SerializeField,Header("５連キャラ移動パス")] private GachaCharaMovePath[] fiveCharaMovePath;

	/// <summary>
	/// キャラ移動時間
	/// </summary>
	private float CHARA_MOVE_TIME = 2.0f;
	// キャラ選択時の移動時間
	private float SELECT_CHARA_MOVE_TIME = 1.0f;
	// ボール発射までにかかる時間
	private float BALL_SHOOT_DELAY = 1.0f;

	/// <summary>
	/// Rare flag per capsule slot, read by StateCapsuleExpandInit using the slot index. A single
	/// pull copies its one flag into every slot, and a five-pull stores each draw's own flag.
	/// </summary>
	private bool[] isRareDecisionList = new bool[FIVE];
	// レア演出を発動するかどうか
	private bool isRareDecision;
	// レア演出を確定させるかどうかのデバッグフラグ
	[SerializeField,Header("レア演出確定デバッグ")] private bool forceRareEffectDebug = false;

	/// <summary>
	/// ５連ならtrue
	/// </summary>
	/// <value><c>true</c> if is five; otherwise, <c>false</c>.</value>
	private bool isFive;

	/// <summary>
	/// Index of the capsule being opened during a five-pull. ShootFiveDirection steps it from 0 to
	/// 4 and leaves it at FIVE, so the getters without an index are only in range while that loop
	/// runs.
	/// </summary>
	private int fiveCapsuleNo = 0;
	public int get5ItemNo {
		get {
			return getItemFive[fiveCapsuleNo].itemNo;
		}
	}
	/// <summary>
	/// Reads a five-pull entry by slot, independent of how far the opening sequence has got.
	/// </summary>
	public int Get5ItemNo(int _no) {
		return getItemFive[_no].itemNo;
	}
	public int getFiveCapsuleNo {
		get {
			return fiveCapsuleNo;
		}
	}

	/// <summary>
	/// 所持ポイント
	/// </summary>
	[SerializeField,Header("所持ポイント")] private HavePointDisplay havePointDisplay;

	/// <summary>
	/// 下のボタン群アンカー
	/// </summary>
	[SerializeField,Header("下のボタン群アンカー")] private GameObject[] underButtonAcnhor;

	/// <summary>
	/// フェード
	/// </summary>
	[SerializeField,Header("フェード")] private tk2dSpriteController startFade;
	/// <summary>
	/// StateCharaMoveInit slides the bottom buttons for the full 2 seconds but fades the start
	/// overlay in half of that, 1 second.
	/// </summary>
	private float FADE_TIME = 2.0f;

	/// <summary>
	/// ポイント獲得ボタン
	/// </summary>
	[SerializeField,Header("ポイント獲得ボタン")] private tk2dButtonController getPointBtn;
	private float getPointBtnUpdateTime;

	/// <summary>
	/// Stored by OpenNotEnoughPointDialog and GetPoint, because the dialog button handlers take no
	/// arguments and must reach these callbacks later.
	/// </summary>
	private AdManager.CompleteVideoAdCallBack completeVideoAd;
	private Action updateHavePoint;

	/// <summary>
	/// レアカットイン
	/// </summary>
	[SerializeField,Header("レアカットイン")] private GameObject rareCutin;
	// レアカットインのマスク
	[SerializeField,Header("レアカットインのマスク")] private GameObject[] rareCutinMask;
	// 移動先Ｙ座標
	private float[] cutinMaskMovePosY = new float[2];
	/// <summary>
	/// Index values into both rareCutinMask and cutinMaskMovePosY.
	/// </summary>
	private const int CUTIN_MASK_UP = 0;
	private const int CUTIN_MASK_DOWN = 1;
	// カットイン用キャラ
	private CharaUniform charaUniform;
	// カットイン用アンカー
	[SerializeField,Header("カットイン用キャラアンカー")] private Transform cutInCharaAnchor;
	// カットインのキャラ初期座標
	private Vector3 cutinCharaStartPos;
	// レアリティに対する色
	private Color colorTemp;

	/// <summary>
	/// 選択したキャラ番号
	/// </summary>
	private int selectCharaNo;

	/// <summary>
	/// 子シーンキャラ名
	/// </summary>
	[SerializeField,Header("選手名テキスト")] private TMPro.TextMeshPro charaNameText;
	[SerializeField,Header("選手名テキスト")] private TMPro.TextMeshPro[] targetCharaNameText;
	[SerializeField,Header("キャラアンカー")] private GameObject[] charaAnchor;
	// キャラ名テーブル[チーム番号, キャラ種類]
	private int[,] charaNameTable = new int[6, 2];
	[SerializeField,Header("キャラ選択ボタン")] private GameObject[] charaSelectBtn; 
	[SerializeField,Header("キャラ選択説明")] private GameObject charaSelectDesc;
	/// <summary>
	/// Static, so a value set through RetryNo before this scene resumes is still there when
	/// ResetScene reads it. A value of 1 starts a single pull and FIVE starts a five-pull; any
	/// nonzero value is cleared once it is used.
	/// </summary>
	private static int retryNo = 0;
	public static int RetryNo {
		set {
			retryNo = value;
		}
	}

    /// <summary>
    /// ResetScene runs last on purpose. A retry calls Start1TimeGacha or Start5TimeGacha from
    /// inside it, and the StateCharaMove they set then replaces the state chosen here.
    /// </summary>
    public override void Resume() {
		OpenLayer();

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		// Music is restarted only when the gacha track is not already playing. MAX_NUM is passed
		// to BgmStop before the gacha track starts.
		if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA)) {
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true, 0.0f, 0.75f);
		}

		havePointDisplay.UpdateDisplay();

		// Arriving from another scene plays the 1-second appear state first. Coming back from this
		// same scene goes straight to waiting for a button.
		if(!SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GACHA)) {
			SetState(StateAppearGachaInit, StateAppearGacha);
		}
		else {
			Debug.Log("ボタン押し待ちへ移行");
			SetState(StatePushWaitInit, StatePushWait);
		}

		ResetScene();
    }
		
	/// <summary>
	/// SceneManager calls this when the current layer closes. It goes through ReturnScene, so it
	/// only has an effect while waiting for a button.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		ReturnScene();
	}

	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// Delegate equality compares both target and method, so this is true only when this instance's
	/// LayerEnd is the current layer's close callback.
	/// </summary>
	public bool IsActive() {
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// Leaving is allowed only in StatePushWait, so a back request during a pull is ignored.
	/// </summary>
	private void ReturnScene() {
		if(IsState(StatePushWait)) {
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
		}
	}

	// Use this for initialization
	void Start() {
		getPointBtn.TextureName = "btn_pointget";

		// Captured once here. _RareGachaProduction puts the anchor back to this position before
		// each cut-in, because the cut-in tween leaves it at local x -800.
		cutinCharaStartPos = cutInCharaAnchor.transform.position;
	}
	
	// Update is called once per frame
	void Update() {
		base.Update();
	}

	/// <summary>
	/// シーンのリセット
	/// </summary>
	void ResetScene() {
		// Brings the bottom buttons back to local Y 0 after StateCharaMoveInit slid them down to
		// -850.
		for(int count = 0; count < underButtonAcnhor.Length; ++count) {
			underButtonAcnhor[count].transform.SetLocalPositionY(0);
		}

		rareCutin.SetActive(false);

		// Records the masks' current local Y as their slide-in targets, then parks them at +240
		// and -240. _RareGachaProduction slides them to the recorded values and back out to ±240.
		cutinMaskMovePosY[CUTIN_MASK_UP] = rareCutinMask[CUTIN_MASK_UP].transform.localPosition.y;
		cutinMaskMovePosY[CUTIN_MASK_DOWN] = rareCutinMask[CUTIN_MASK_DOWN].transform.localPosition.y;
		rareCutinMask[CUTIN_MASK_UP].transform.SetLocalPositionY(240);
		rareCutinMask[CUTIN_MASK_DOWN].transform.SetLocalPositionY(-240);
	
		// Each target character draws a path index that no earlier character has taken. The
		// do-while only ends if charaMovePath has at least as many entries as targetCharaObj.
		int random = 0;
		Vector3[] movePath;
		List<int> useMovePath = new List<int>();
		for(int count = 0; count < targetCharaObj.Length; ++count) {
			do {
				random = UnityEngine.Random.Range(0, charaMovePath.Length);
			} while(useMovePath.Contains(random));
			useMovePath.Add(random);
		
			// The path object is placed at the character's position before its waypoint positions
			// are read.
			charaMovePath[random].transform.position = targetCharaObj[count].transform.position;
			movePath = new Vector3[charaMovePath[random].GetPath().Length];
			// A 50% coin flip decides whether the waypoints are read backwards. With 4 waypoints,
			// reversed reading takes indices 3, 2, 1, 0.
			bool isReverse = CalcManager.GetHalfProbability();
			for(int pathCount = 0; pathCount < charaMovePath[random].GetPath().Length; ++pathCount) {
				movePath[pathCount] = charaMovePath[random].GetPath()[(isReverse ? charaMovePath[random].GetPath().Length - 1 - pathCount : pathCount)].position;
			}

			// Snaps the character onto the first copied waypoint so the looping iTween path starts
			// there without a jump.
			targetCharaObj[count].transform.position = movePath[0];
			iTween.MoveTo(targetCharaObj[count].gameObject, iTween.Hash(
				"time", charaMovePath[random].MoveTime,
				"path", movePath,
				"easetype", iTween.EaseType.linear,
				"orienttopath", true,
				"loopType", iTween.LoopType.loop
			));
		}

		// 初期化
		for(int count = 0; count < charaNameTable.GetLength(0); ++count) {
			// Clears every row to -1 so CheckCharaAlreadySelected compares only against rows drawn
			// in this reset.
			charaNameTable[count, 0] = -1;
			charaNameTable[count, 1] = -1;
		}

		// The last row (index 5) is the player character, drawn first so the other rows can avoid
		// its school.
		charaNameTable[charaNameTable.GetLength(0) - 1, 0] = UnityEngine.Random.Range(0, (int)SchoolData.Define.SCHOOL_MAX);
		charaNameTable[charaNameTable.GetLength(0) - 1, 1] = UnityEngine.Random.Range(0, (int)SchoolData.Define.CHARACTER_NUMBER);

		// Every other row is redrawn until it avoids the player's school and any identical school
		// and character pair in an earlier row. This needs SCHOOL_MAX of at least 2 to end.
		for(int count = 0; count < charaNameTable.GetLength(0) - 1; ++count) {
			do {
				charaNameTable[count, 0] = UnityEngine.Random.Range(0, (int)SchoolData.Define.SCHOOL_MAX);
				charaNameTable[count, 1] = UnityEngine.Random.Range(0, (int)SchoolData.Define.CHARACTER_NUMBER);
			} while(CheckCharaAlreadySelected(count, charaNameTable[count, 0], charaNameTable[count, 1]));
		}

		// Each target takes its uniform and gender from its row's school and its name from the
		// school and character pair.
		for(int count = 0; count < targetCharaObj.Length; ++count) {
			targetCharaObj[count].GetComponent<CharaUniform>().SetUniform(SchoolData.GetUniformNo(charaNameTable[count, 0], SchoolData.DataType.OWN), 
				(SchoolData.GetGenderType(charaNameTable[count, 0], SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE), false);
			targetCharaNameText[count].text = SchoolData.GetCharacterName(charaNameTable[count, 0], charaNameTable[count, 1], SchoolData.DataType.OWN);
		}

		charaObj.GetComponent<CharaUniform>().SetUniform(SchoolData.GetUniformNo(charaNameTable[charaNameTable.GetLength(0) - 1, 0], SchoolData.DataType.OWN),
			(SchoolData.GetGenderType(charaNameTable[charaNameTable.GetLength(0) - 1, 0], SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE), false);
		charaNameText.text = SchoolData.GetCharacterName(charaNameTable[charaNameTable.GetLength(0) - 1, 0], charaNameTable[charaNameTable.GetLength(0) - 1, 1], SchoolData.DataType.OWN);

		// Registers charaObj as the controlled character before Init, and puts the targets' Init
		// calls after the uniforms are set.
		SingletonCustom<MainCharacterManager>.Instance.SetControlChara(charaObj);
		charaObj.Init();
		for(int count = 0; count < targetCharaObj.Length; ++count) {
			targetCharaObj[count].Init(false);
		}

		// リトライして戻ってきた場合
		if(retryNo != 0) {
			// Starting the pull here happens after all scene setup, so the retried pull sees fresh
			// characters and names.
			if(retryNo == 1) {
				Start1TimeGacha();
			}
			else if(retryNo == FIVE) {
				Start5TimeGacha();
			}
			retryNo = 0;
		}
	}

	// キャラ名をすでに使用しているかどうか
	private bool CheckCharaAlreadySelected(int _index, int _teamNo, int _charaNo) {
		// プレイヤー
		if(charaNameTable[charaNameTable.GetLength(0) - 1, 0] == _teamNo) {
			// Any row sharing the player's school is rejected, whatever its character number.
			return true;
		}

		// ターゲットキャラ
		for(int count = 0; count < _index; ++count) {
			// Only rows below _index are compared, because later rows have not been drawn yet.
			if(charaNameTable[count, 0] == _teamNo && charaNameTable[count, 1] == _charaNo) {
				return true;
			}
		}

		return false;
	}

	// ターゲットキャラ名移動
	private void MoveCharaName() {
	}

    /// <summary>
    /// Each frame, projects each 3D character position through stageCamera to the screen and back
    /// into the main camera's world. It then sets the 2D labels 225 units above each target and the
    /// player's name 50 units below the player. CalcManager.mCalcVector3 is a shared scratch value.
    /// </summary>
    public override void UpdateMethod() {
        base.UpdateMethod();

		for(int count = 0; count < targetCharaObj.Length; ++count) {
			CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(stageCamera.WorldToScreenPoint(targetCharaObj[count].transform.position));
			charaAnchor[count].transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y + 225.0f, charaAnchor[count].transform.position.z);
		}

		CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(stageCamera.WorldToScreenPoint(charaObj.transform.position));
		charaNameText.transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y - 50.0f, charaNameText.transform.position.z);
    }
	
	/// <summary>
	/// キャラ出現
	/// </summary>
	public void StateAppearGachaInit() {
		Debug.Log("StateAppearGachaInit");
		// _AppearGacha waits 1 second and then switches to StatePushWait.
		StartCoroutine(_AppearGacha());
	}
	public void StateAppearGacha() {
	}
	private IEnumerator _AppearGacha() {
		yield return new WaitForSeconds(1.0f);

		SetState(StatePushWaitInit, StatePushWait);
	}

	/// <summary>
	/// ボタン押し待ち
	/// </summary>
	public void StatePushWaitInit() {
	}
	public void StatePushWait() {
	}

	/// <summary>
	/// 選手移動
	/// </summary>
	public void StateCharaMoveInit() {
		// Slides the bottom buttons off to -850 and fades the start overlay to transparent black,
		// then hands off to the camera coroutine.
		Debug.Log("StateCharaMoveInit");
		for(int count = 0; count < underButtonAcnhor.Length; ++count) {
			iTween.MoveTo(underButtonAcnhor[count].gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.Y, -850.0f,
				iTween.PARAM_LIST.TIME, FADE_TIME
			));
		}
		iTween.ColorTo(startFade.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, new Color(0.0f, 0.0f, 0.0f, 0.0f),
			iTween.PARAM_LIST.TIME, FADE_TIME * 0.5f
		));

		StartCoroutine(_CameraMove());
	}
	/// <summary>
	/// Pushes the camera root to anchor 0 over 0.5 seconds and waits 1 second, then pulls back to
	/// anchor 1 over 2.5 seconds. It changes state without waiting for that second tween to finish.
	/// Only the X rotation of each anchor is applied.
	/// </summary>
	private IEnumerator _CameraMove() {
		// カメラ移動
		iTween.MoveTo(stageCameraRoot.gameObject, iTween.Hash(
			"time", CameraMoveTime[0], 
			"position", cameraMoveAnchor[0].localPosition,
			"islocal", true, 
			"easetype", iTween.EaseType.easeOutQuad
		));
		iTween.RotateTo(stageCamera.gameObject, iTween.Hash(
			"time", CameraMoveTime[0],
			"x", cameraMoveAnchor[0].rotation.eulerAngles.x,
			"islocal", true, 
			"easetype", iTween.EaseType.easeOutQuad
		));

		yield return new WaitForSeconds(SELECT_CHARA_MOVE_TIME);

		// 最大まで引く
		iTween.MoveTo(stageCameraRoot.gameObject, iTween.Hash(
			"time", CameraMoveTime[1], 
			"position", cameraMoveAnchor[1].localPosition,
			"islocal", true, 
			"easetype", iTween.EaseType.easeOutQuad
		));
		iTween.RotateTo(stageCamera.gameObject, iTween.Hash(
			"time", CameraMoveTime[1],
			"x", cameraMoveAnchor[1].rotation.eulerAngles.x,
			"islocal", true, 
			"easetype", iTween.EaseType.easeOutQuad
		));

		// Forced rarity is applied after the draw, so it changes the effect only, not the prize
		// already saved.
		if(forceRareEffectDebug) {
			isRareDecision = true;
		}

		charaObj.ChargeAnimation();
		// A five-pull throws without a target, while a single pull waits for the player to pick a
		// target.
		if(isFive) {
			SetState(StateShootFiveInit, StateShootFive);
		}
		else {
			SetState(StateSelectCharaWaitInit, StateSelectCharaWait);
		}
	}

	public void StateCharaMove() {

	}

	public void StateSelectCharaWaitInit() {
		Debug.Log("キャラ選択待ち");

		// Fades the pick description and the target buttons in to opaque white over 0.5 seconds.
		// ClickCharaBtn fades them out again.
		iTween.ColorTo(charaSelectDesc, iTween.Hash(
			iTween.PARAM_LIST.COLOR, Color.white,
			iTween.PARAM_LIST.TIME, 0.5f
		));

		for(int count = 0; count < charaSelectBtn.Length; ++count) {
			iTween.ColorTo(charaSelectBtn[count], iTween.Hash(
				iTween.PARAM_LIST.COLOR, Color.white,
				iTween.PARAM_LIST.TIME, 0.5f
			));
		}
	}

	public void StateSelectCharaWait() {

	}

	public void StateRareGachaProductionInit() {
		Debug.Log("StateRareGachaProductionInit");
		// The ball aura starts before the cut-in coroutine, so it shows during the 0.5-second
		// wind-up.
		charaObj.Ball.PlayRareAuraEffect();
		StartCoroutine(_RareGachaProduction());
	}

	/// <summary>
	/// Timeline: a single pull waits 0.5 seconds first. The masks slide in over 0.3 seconds while
	/// the cut-in moves to x 50 over 0.25, to -50 over 1.0 and to -800 over 0.25, a total of 1.5
	/// seconds. The wait of 1.75 - 0.25 = 1.5 seconds ends with that move, and then the masks slide
	/// out over 0.2 seconds.
	/// </summary>
	private IEnumerator _RareGachaProduction(bool _fiveGacha = false) {
		// The cut-in model wears the player character's uniform, from the last row of
		// charaNameTable.
		ChangeCharaMaterial(SchoolData.GetUniformNo(charaNameTable[charaNameTable.GetLength(0) - 1, 0], SchoolData.DataType.OWN),
			(SchoolData.GetGenderType(charaNameTable[charaNameTable.GetLength(0) - 1, 0], SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE));
		cutInCharaAnchor.transform.position = cutinCharaStartPos;
		
		for(int count = 0; count < targetCharaObj.Length; ++count) {
			// Pauses the targets' looping path tweens so they hold still during the cut-in. They
			// are re-enabled once the masks start sliding out.
			targetCharaObj[count].GetComponent<iTween>().enabled = false;
		}
		// A five-pull has no chosen target, so lock-on is skipped.
		if(!_fiveGacha) {
			charaObj.LockOnTarget(targetCharaObj[selectCharaNo]);
		}
		rareCutin.SetActive(true);

		// ５連ガチャならタメ無し
		if(!_fiveGacha) {
			yield return new WaitForSeconds(0.5f);
		}

		// マスクイン
		iTween.MoveTo(rareCutinMask[CUTIN_MASK_UP], iTween.Hash(
			"time", 0.3f,
			"y", cutinMaskMovePosY[CUTIN_MASK_UP],
			"islocal", true,
			"easetype", iTween.EaseType.linear
		));
		iTween.MoveTo(rareCutinMask[CUTIN_MASK_DOWN], iTween.Hash(
			"time", 0.3f,
			"y", cutinMaskMovePosY[CUTIN_MASK_DOWN],
			"islocal", true,
			"easetype", iTween.EaseType.linear
		));

		// キャラカットイン
		iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
			"time", 0.25f,
			"x", 50.0f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
		));
		iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
			"delay", 0.25f,
			"time", 1.0f,
			"x", -50.0f,
			"islocal", true,
			"easetype", iTween.EaseType.linear
		));
		iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
			"delay", 0.25f + 1.0f,
			"time", 0.25f,
			"x", -800.0f,
                "islocal", true,
			"easetype", iTween.EaseType.linear
		));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CUTIN);

		yield return new WaitForSeconds(1.75f - 0.25f);

		// マスクアウト
		iTween.MoveTo(rareCutinMask[CUTIN_MASK_UP], iTween.Hash(
			"time", 0.2f,
			"y", 240.0f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));
		iTween.MoveTo(rareCutinMask[CUTIN_MASK_DOWN], iTween.Hash(
			"time", 0.2f,
			"y", -240.0f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad
		));

		for(int count = 0; count < targetCharaObj.Length; ++count) {
			targetCharaObj[count].GetComponent<iTween>().enabled = true;
		}

		// A five-pull does not change state here, because ShootFiveDirection goes on with its own
		// timeline after waiting 1.5 seconds, the length of the cut-in.
		if(!isFive) {
			SetState(StateShootInit, StateShoot);
		}
	}

	public void StateRareGachaProduction() {

	}

	/// <summary>
	/// The cut-in model is created once under the cut-in anchor and kept. Later calls only change
	/// its uniform.
	/// </summary>
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale) {
		if(charaUniform == null) {
			charaUniform = UnityEngine.Object.Instantiate(
				(GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), 
				cutInCharaAnchor.position, 
				Quaternion.identity, 
				cutInCharaAnchor).GetComponent<CharaUniform>();
			charaUniform.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
		}

		charaUniform.SetUniform(_uniformNo, _isFemale, false);
	}

	/// <summary>
	/// シュートまでの予備動作
	/// </summary>
	public void StateShootInit() {
		Debug.Log("StateShootInit");

		// The rare flag picks which throw sequence charaObj plays.
		if(isRareDecision) {
			charaObj.StartRareGacha();
		}
		else {
			charaObj.StartGacha();
		}
	}
	public void StateShoot() {
		// Checked every frame. Once the ball has no hits left, the capsule stage begins.
		if(charaObj.Ball.CanHitNum < 1) {
			SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
		}

		// 投げてから一定時間たったら、ボールを元に戻す
		if(charaObj.ThrewTime >= 2.0f) {
			charaObj.Init();
		}
	}

	/// <summary>
	/// Stops each target's loop and sends it along fiveCharaMovePath[count], starting from where it
	/// stands, so fiveCharaMovePath needs at least as many entries as targetCharaObj. After 2.75
	/// seconds the optional cut-in runs, then a 5-hit piercing ball is thrown. After another 2.5
	/// seconds the capsules open one at a time.
	/// </summary>
	private IEnumerator ShootFiveDirection() {
		charaObj.CreateSuperCharaEffect();
		for(int count = 0; count < targetCharaObj.Length; ++count) {
			iTween.Stop(targetCharaObj[count].gameObject);
			fiveCharaMovePath[count].GetPath()[0].position = targetCharaObj[count].transform.position;
			iTween.MoveTo(targetCharaObj[count].gameObject, iTween.Hash(
				"time", fiveCharaMovePath[count].MoveTime,
				"path", fiveCharaMovePath[count].GetPath(),
				"easetype", iTween.EaseType.linear,
				"orienttopath", true,
				"loopType", iTween.LoopType.loop
			));
		}

		yield return new WaitForSeconds(2.75f);

		// The cut-in plays at most once per five-pull, when any of the five draws was rare.
		if(isRareDecision) {
			charaObj.Ball.PlayRareAuraEffect();
			StartCoroutine(_RareGachaProduction(true));
		
			yield return new WaitForSeconds(1.5f);
		}

		// ボールの設定
		charaObj.Ball.CanHitNum = 5;
		charaObj.Ball.SetIsTrigger(true);
		charaObj.Ball.SetSuperEffect();
		charaObj.DestroySuperCharaEffect();
		charaObj.Throw(1.0f);

		yield return new WaitForSeconds(2.5f);

		// カプセル展開
		fiveCapsuleNo = 0;

		// Each capsule takes 1.4 seconds: a state change, 0.4 seconds, its result, then 1.0
		// second. Opening all five takes 7 seconds.
		while(fiveCapsuleNo < FIVE) {

		capsuleObj[fiveCapsuleNo].Freeze();

			SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);

			yield return new WaitForSeconds(0.4f);

			result.Show5Item(fiveCapsuleNo);
            
			yield return new WaitForSeconds(1.0f);

			++fiveCapsuleNo;
		}
	}

	public void StateShootFiveInit() {
		StartCoroutine(ShootFiveDirection());
	}

	public void StateShootFive() {

	}

	/// <summary>
	/// カプセル展開
	/// </summary>
	public void StateCapsuleExpandInit() {
		Debug.Log("StateCapsuleExpandInit");

		// Result and capsule anchor heights are set only once per five-pull, before the first
		// capsule opens.
		if(isFive && fiveCapsuleNo == 0) {
			
			// リザルトアンカーの高さ調整
			result.ItemsAnchorPos0Y();
			
			// 取得アイテムの高さ調整
			float itemObjPosY = result.GetFormationObj().transform.parent.position.y;
			capsuleObj[0].GetMoveAnchor(1).SetPositionY(itemObjPosY);
		}

		// A five-pull opens the capsule at fiveCapsuleNo. A single pull opens the first capsule
		// whose CheckPocketIn is true, falling back to 0 when none is.
		int targetNo = 0;
		if(isFive) {
			targetNo = fiveCapsuleNo;
		}
		else {
			for(int count = 0; count < capsuleObj.Length; ++count) {
				if(capsuleObj[count].CheckPocketIn()) {
					targetNo = count;
					break;
				}
			}
		}
		// Making the body kinematic stops physics from moving the capsule while it opens, and the
		// rare flag is taken from that slot.
		capsuleObj[targetNo].Rigid.isKinematic = true;
		capsuleObj[targetNo].IsRare = isRareDecisionList[targetNo];
		// OpenCapsule is passed as the finish callback and moves the scene into StateOpenCapsule.
		capsuleObj[targetNo].Open(OpenCapsule, isFive);
	}

	public void StateCapsuleExpand() {
	
	}

    /// <summary>
    /// カプセルの展開が終わったら
    /// </summary>
    public void OpenCapsule() {
        SetState(StateOpenCapsuleInit, StateOpenCapsule);
    }

	/// <summary>
	/// Five-pull results are already shown one at a time by ShootFiveDirection through Show5Item.
	/// </summary>
	public void StateOpenCapsuleInit() {
		Debug.Log("StateOpenCapsuleInit(");

		// 1つしか出さないガチャ
		if(!isFive) {
			result.Show();
		}
	}
	public void StateOpenCapsule() {
	
	}

	/// <summary>
	/// スクリーンショットダイアログを閉じる
	/// </summary>
	public void CloseScreenShotDialog() {
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	/// <summary>
	/// ガチャアイテム決定
	/// </summary>
	public void SelectGetItemData() {
		// レアかどうか
		int random = UnityEngine.Random.Range(0, 100);
		// Range(0, 100) returns 0 to 99, so this branch takes 11 of 100 values, an 11% chance of
		// super rare with the rare effect. Otherwise a second roll gives 0-9 super rare, 10-29
		// rare and the rest normal. Overall: super rare 0.11 + 0.89×0.10 ≈ 19.9%, rare ≈ 17.8%,
		// normal ≈ 62.3%.
		if(random <= 10) {
			// レア決定
			isRareDecision = true;

			rarity = GameDataParams.Rarity.SUPER_RARE;
		}
		else {
			random = UnityEngine.Random.Range(0, 100);
			if(random < 10) {
				rarity = GameDataParams.Rarity.SUPER_RARE;
			}
			else if(random < 30) {
				rarity = GameDataParams.Rarity.RARE;
			}
			else {
				rarity = GameDataParams.Rarity.NORMAL;
			}
		}

		switch(rarity) {
		case GameDataParams.Rarity.NORMAL:
			break;

		case GameDataParams.Rarity.RARE:
			break;

		case GameDataParams.Rarity.SUPER_RARE:
			break;
		}

		Debug.Log("rarity = " + rarity);

		// 取得できるアイテム番号決定
		List<int> noList = new List<int>();
		// Item 0 is the "no item" that every player starts with, so it is never drawn.
		for(int count = 1; count < SingletonCustom<ItemListManager>.Instance.GetNum(); ++count) {
			// レアリティ
			// レアアクセサリと同じレアリティだったら
			if(SingletonCustom<ItemListManager>.Instance.GetData(count).rarity == rarity) {
				// Items listed in ITEM_REWORD_UNLOCK_DESC are left out of the pool.
				if(!GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(count)) {
					noList.Add(count);
				}
			}
		}

		// Range(0, 0) returns 0, so if no item matches the drawn rarity, indexing the empty list
		// throws.
		getItemNo = noList[UnityEngine.Random.Range(0, noList.Count)];

		Debug.Log("強化アイテム解放-----------------");

		// 所持数更新
		GameSaveData.AddItemHaveNum(getItemNo, 1);
	}

	/// <summary>
	/// ガチャユニフォーム決定
	/// </summary>
	public void SelectGetUniformData() {
		// レアかどうか
		int random = UnityEngine.Random.Range(0, 100);
		// 0 to 30 covers 31 of 100 values, a 31% chance of the rare effect. The uniform pool is
		// the same either way.
		if(random <= 30) {
			// レア決定
			isRareDecision = true;
		}

		// むやみやたらなくらようにする
		random = UnityEngine.Random.Range(0, 100);
		if(random <= 80) {

		}

		// 取得できるユニフォーム番号決定
		List<int> noList = new List<int>();
		for(int count = 0; count < SingletonCustom<UniformListManager>.Instance.GetNum(); ++count) {
			// Uniform indices 0 to 3 are never drawn, and neither is any index listed in the four
			// unlock tables.
			if(count >= 4) {
				if(!GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(count)) {
					if(!GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(count)) {
						if(!GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(count)) {
							if(!GameDataParams.UNIFORM_UNLOCK_PRESENT_LIST.ContainsKey(count)) {
								noList.Add(count);
							}
						}
					}
				}
			}
		}

		// An empty pool makes this index throw, as with items.
		getUniformNo = noList[UnityEngine.Random.Range(0, noList.Count)];

		Debug.Log("ユニフォーム解放-----------------");

		// 所持数更新
		GameSaveData.AddUniformHaveNum(getUniformNo, 1);

		// Capsule 0's second move anchor is aligned to the height of the uniform result object.
		// Capsule 0 is used whichever capsule opens.
		capsuleObj[0].GetMoveAnchor(1).SetPositionY(result.GetUniformObjAnchor().position.y);
	}

	/// <summary>
	/// ガチャフォーメーション決定
	/// </summary>
	public void SelectGetFormationData() {
		// Formations have no rare roll, so isRareDecision keeps whatever value it already had.
		int random = UnityEngine.Random.Range(0, 100);

		// むやみやたらなくらようにする
		random = UnityEngine.Random.Range(0, 100);
		if(random <= 80) {

		}

		// 取得できるフォーメーション番号決定
		List<int> noList = new List<int>();
		for(int count = 0; count < SingletonCustom<FormationListManager>.Instance.GetNum(); ++count) {
			// Formation indices 0 to 3 and any index in the two formation unlock tables are
			// excluded.
			if(count >= 4) {
				if(!GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey(count)) {
					if(!GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey(count)) {
						noList.Add(count);
					}
				}
			}
		}

		getFormationNo = noList[UnityEngine.Random.Range(0, noList.Count)];

		Debug.Log("フォーメーション解放-----------------");

		// 所持数更新
		GameSaveData.AddFormationHaveNum(getFormationNo, 1);

		// Capsule 0's second move anchor is aligned to the height of the formation result's
		// parent.
		capsuleObj[0].GetMoveAnchor(1).SetPositionY(result.GetFormationObj().transform.parent.position.y);
	}

	public bool CheckGetItemType(GetItemType _type) {
		return (getItemType == _type); 
	}
	public GetItemType GetGetItemType() {
		return getItemType;
	}
	/// <summary>
	/// Checks the slot currently being opened, at fiveCapsuleNo.
	/// </summary>
	public bool CheckGet5ItemType(GetItemType _type) {
		return getItemFive[fiveCapsuleNo].itemType == _type; 
	}
	public bool CheckGet5ItemType(GetItemType _type, int _no) {
		return getItemFive[_no].itemType == _type; 
	}
	public GetItemType GetGet5ItemType() {
		return getItemFive[fiveCapsuleNo].itemType;
	}
	public GetItemType GetGet5ItemType(int _no) {
		return getItemFive[_no].itemType;
	}

	/// <summary>
	/// キャラ選択ボタンクリック
	/// </summary>
	public void ClickCharaBtn(int _no) {
		// A wrong layer is only logged. The state check below is what blocks the click.
		if(!IsActive()) {
			Debug.Log("レイヤー違い");
		}

		if(!IsState(StateSelectCharaWait)) {
			return;
		}
	
		Debug.Log("ClickCharaBtn : " + _no);
		
		selectCharaNo = _no;

		Color alpha0 = ColorPalet.white;
		alpha0.a = 0.0f;

		iTween.ColorTo(charaSelectDesc, iTween.Hash(
			iTween.PARAM_LIST.COLOR, alpha0,
			iTween.PARAM_LIST.TIME, 0.5f
		));

		for(int count = 0; count < charaSelectBtn.Length; ++count) {
			iTween.ColorTo(charaSelectBtn[count], iTween.Hash(
				iTween.PARAM_LIST.COLOR, alpha0,
				iTween.PARAM_LIST.TIME, 0.5f
			));
		}

		// レアならレア演出
		if(isRareDecision) {
			SetState(StateRareGachaProductionInit, StateRareGachaProduction);
		}
		else {
			charaObj.LockOnTarget(targetCharaObj[selectCharaNo]);
			SetState(StateShootInit, StateShoot);
		}
	}

	/// <summary>
	/// ガチャ1ボタンクリック
	/// </summary>
	public void ClickGacha1Btn() {
        if(!IsActive()) {
			Debug.Log("レイヤー違い");
		}

        // IsBtnActive already covers layer and state, so the later StatePushWait check repeats it.
        if(!IsBtnActive()) {
            return;
        }

        if(!IsState(StatePushWait)) {
            return;
        }

		Start1TimeGacha();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 1プレイ分のガチャを回す
	private void Start1TimeGacha() {
		// Points are deducted before the draw, and the draw saves the prize at once, so the reward
		// is kept even if the effect is interrupted.
		if(PLAY_POINT <= GameSaveData.GetHavePoint() || PLAY_FREE) {
			if(!PLAY_FREE) {
				GameSaveData.ReduceHavePoint(PLAY_POINT);
			}

			isFive = false;

			DecisionGachaItem();

			// A single pull has only one flag, so every slot gets it. Whichever capsule lands in
			// the pocket then opens with the right effect.
			for(int count = 0; count < isRareDecisionList.Length; ++count) {
				isRareDecisionList[count] = isRareDecision;
			}

			// The display is refreshed after both the deduction and the draw.
			havePointDisplay.UpdateDisplay();

			SetState(StateCharaMoveInit, StateCharaMove);
		}
		else {
			// CompleteVideoAd and UpdateHavePoint are passed on for the ad or point dialog to call
			// later.
			OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
		}
	}

	/// <summary>
	/// ガチャ5ボタンクリック
	/// </summary>
	public void ClickGacha5Btn() {
        if(!IsActive()) {
			Debug.Log("レイヤー違い");
		}

		if(!IsBtnActive()) {
			return;
		}

		if(!IsState(StatePushWait)) {
			return;
		}

		Start5TimeGacha();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 5プレイ分のガチャを回す
	private void Start5TimeGacha() {
		// Needs 2200 points, unless PLAY_FREE is set.
		if(PLAY_POINT_FIVE <= GameSaveData.GetHavePoint() || PLAY_FREE) {
			if(!PLAY_FREE) {
				GameSaveData.ReduceHavePoint(PLAY_POINT_FIVE);
			}

			isFive = true;

			// 獲得決定
			bool isContainRare = false;
			// Each draw clears isRareDecision first, so a formation draw counts as not rare. The
			// switch records the number field that matches the drawn type. Example: rares on draws
			// 2 and 4 give the list [F, T, F, T, F] and leave isRareDecision true afterwards.
			for(int i = 0; i < FIVE; ++i) {
				isRareDecision = false;
				DecisionGachaItem();
				if(forceRareEffectDebug) {
					isRareDecision = true;
				}

				isRareDecisionList[i] = isRareDecision;
				if(isRareDecision) {
					isContainRare = true;
				}
				switch(getItemType) {
				case GetItemType.ITEM:
					getItemFive[i] = new GachaItem(getItemType, getItemNo, isRareDecision);
					break;

				case GetItemType.UNIFORM:
					getItemFive[i] = new GachaItem(getItemType, getUniformNo, isRareDecision);
					break;

				case GetItemType.FORMATION:
					getItemFive[i] = new GachaItem(getItemType, getFormationNo, isRareDecision);
					break;
				}
			}
			// After the loop, isRareDecision means at least one of the five draws was rare.
			// ShootFiveDirection uses it to decide whether the cut-in plays.
			isRareDecision = isContainRare;

			havePointDisplay.UpdateDisplay();

			SetState(StateCharaMoveInit, StateCharaMove);
		}
		else {
			OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
		}
	}

	private void DecisionGachaItem() {
		// 0-60 gives item (61%), 61-93 gives uniform (33%), and 94-99 gives formation (6%).
		int random = UnityEngine.Random.Range(0, 100);

		if(random < 61) {
			getItemType = GetItemType.ITEM;
		}
		else if(random < 94) {
			getItemType = GetItemType.UNIFORM;
		}
		else {
			getItemType = GetItemType.FORMATION;
		}

		switch(getItemType) {
		case GetItemType.ITEM:
			SelectGetItemData();
			break;

		case GetItemType.UNIFORM:
			SelectGetUniformData();
			break;

		default:
			SelectGetFormationData();
			break;
		}
	}

	/// <summary>
	/// ポイントが足りなかったときに表示するダイアログを開く
	/// </summary>
	public void OpenNotEnoughPointDialog(AdManager.CompleteVideoAdCallBack _completeVideoAd, Action _updateHavePoint) {
		// Kept in fields because the Yes handlers are parameterless and read them later.
		completeVideoAd = _completeVideoAd;
		updateHavePoint = _updateHavePoint;
		
		// On Android, Yes opens the point dialog through GetPoint. Elsewhere, Yes plays a video ad
		// when one is available, and otherwise only a message is shown.
		if(AdManager.Instance.IsAndroid()) {
			SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List((Action)OnNotEnoughPointDialogYes, null)
			);
		}
		else {
			if(AdManager.Instance.IsCanPlayVideoAds()) {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "動画を見てポイントを" + System.Environment.NewLine + "獲得しますか？",
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
					DM.PARAM_LIST.CALL_BACK, DM.List((Action)PlayVideoAd, null)
				);
			}
			else {
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません"
				);
			}
		}
	}

	public void OnNotEnoughPointDialogYes() {
		GetPoint(completeVideoAd, updateHavePoint);
	}

	/// <summary>
	/// Uses the stored callback, so OpenNotEnoughPointDialog must have set it first.
	/// </summary>
	private void PlayVideoAd() {
		AdManager.Instance.PlayVideoAds(completeVideoAd, false);
	}

	/// <summary>
	/// ポイント獲得成功
	/// </summary>
	/// <param name="_success">成功しているかどうか</param>
	private void CompleteVideoAd(bool _success) {
		// A completed ad adds 100 points, refreshes the display and plays the point effect. A
		// failed ad only logs.
		if(_success) {
			// ポイント追加
            GameSaveData.AddHavePoint(100);
            havePointDisplay.UpdateDisplay();
            SingletonCustom<PointGetProduction>.Instance.Play(100);
			Debug.Log("視聴成功");
		}
		else {
			Debug.Log("視聴失敗");
		}
	}

	/// <summary>
	/// もどるボタンクリック
	/// </summary>
	public void ClickReturnBtn() {
		// Leaving goes through ReturnScene, which changes scene only in StatePushWait.
		if(!IsBtnActive()) {
			return;
		}

		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	
	/// <summary>
	/// ポイントを稼ぐボタンクリック
	/// </summary>
	public void ClickGetPointBtn() {
		if(!IsBtnActive()) {
			return;
		}

		GetPoint(CompleteVideoAd, UpdateHavePoint);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Only _updateHavePoint is passed to the PointGetManager dialog. _completeVideoAd is only
	/// stored, and PlayVideoAd reads it later.
	/// </summary>
	public void GetPoint(AdManager.CompleteVideoAdCallBack _completeVideoAd, Action _updateHavePoint) {
		completeVideoAd = _completeVideoAd;
		updateHavePoint = _updateHavePoint;
		
		SingletonCustom<PointGetManager>.Instance.OpenDialog(_updateHavePoint);
	}

	public void UpdateHavePoint() {
		Debug.Log("所持ポイント表示更新");

		havePointDisplay.UpdateDisplay();
	}

	private bool IsBtnActive() {
		// Buttons work only when this scene owns the current layer and is waiting for a pull.
		return IsActive() && IsState(StatePushWait);
	}

	// レアリティ取得
	public GameDataParams.Rarity GetRarity() {
		// Holds the rarity from the most recent item draw. Uniform and formation draws do not
		// change it.
		return rarity;
	}
}
