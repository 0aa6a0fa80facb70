/*
 * Sets up a dodgeball-style court for a match and then drives its camera and answers
 * court-geometry questions for the rest of the game. Init picks the stage, places the camera rig,
 * builds each team's formation and jump-ball anchor positions from formation data, applies the
 * stage materials and spawns the stage object. UpdateMethod then eases the camera each frame
 * towards a target chosen by game state and keeps its view inside a display area. The remaining
 * methods test which zone a point is in, convert between world, team-local and court-ratio
 * coordinates, and build waypoint routes between infield and outfield. Init (or TutorialInit) must
 * run before UpdateMethod and before the ratio conversions, because it fills HalfCourtSize and
 * viewSize.
 */
using UnityEngine;

/// <summary>
/// フィールド管理クラス
/// </summary>
public class FieldManager : SingletonCustom<FieldManager> {
	/// <summary>カメラ移動速度</summary>
	private float CAMERA_MOVE_SPEED = 3.0f;
	/// <summary>カメラ移動速度(セット解説時)</summary>
	private float CAMERA_MOVE_SPEED_SET_PLAY = 2.0f;
	/// <summary>カメラ移動限界誤差</summary>
	private float CAMERA_MOVE_SPEED_LIMIT_IN = 0.05f;
	/// <summary>守備時のスピード</summary>
	private float CAMERA_MOVE_SPEED_DEFENCE = 1.0f;

	#region 本来はStruct等の型にしておくべきだと思われる
	/// <summary>
	/// Ground reference for the camera: GetCameraHeight measures the camera's world Y above this
	/// transform, and that height feeds every view-size calculation.
	/// </summary>
	[SerializeField]
	[Header("オブジェクトアンカー")]
	private Transform objAnchor;
	/// <summary>
	/// Scratch vector reused by both formation setup loops so they build no new locals for each
	/// anchor.
	/// </summary>
	private Vector3 calcVec3;
	#region コート関連
	/// <summary>
	/// Only handed out through GetCourtLineWall; nothing here changes it.
	/// </summary>
	[SerializeField]
	[Header("コートのライン壁")]
	private GameObject courtLineWall;
	/// <summary>
	/// Indexed by team number: a team's own goal sits at its index and its opponent's goal at the
	/// other index (0 and 1).
	/// </summary>
	[SerializeField]
	[Header("ゴール")]
	private GoalScript[] goalList;
	/// <summary>
	/// Holds the line-marker transforms that every zone test reads, plus the court size computed at
	/// startup.
	/// </summary>
	[SerializeField]
	[Header("フィールド情報")]
	private FieldData fieldData;
	#endregion
	#region キャラクター関連
	/// <summary>
	/// フォーメーションアンカーリスト
	/// </summary>
	[SerializeField]
	[Header("フォーメーションアンカー")]
	private AnchorList[] formationAnchorList;
	/// <summary>
	/// ジャンプボール配置アンカーリスト
	/// </summary>
	[SerializeField]
	[Header("ジャンプボール配置アンカー")]
	private AnchorList[] jumpBallAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野2人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野2人)")]
	private AnchorList[] outfieldFormationTwoAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野3人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野3人)")]
	private AnchorList[] outfieldFormationThreeAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野4人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野4人)")]
	private AnchorList[] outfieldFormationFourAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野5人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野5人)")]
	private AnchorList[] outfieldFormationFiveAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野6人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野6人)")]
	private AnchorList[] outfieldFormationSixAnchorList;
	/// <summary>
	/// 外野フォーメーションアンカー(外野7人用)
	/// </summary>
	[SerializeField]
	[Header("外野フォーメーションアンカー(外野7人)")]
	private AnchorList[] outfieldFormationSevenAnchorList;
	/// <summary>
	/// チームアンカー
	/// </summary>
	[SerializeField]
	[Header("チームアンカー")]
	private Transform[] teamAnchor;
	/// <summary>
	/// チーム内野アンカー
	/// </summary>
	[SerializeField]
	[Header("チーム内野アンカー")]
	private Transform[] teamInfieldAnchor;
	/// <summary>出口アンカー</summary>
	[SerializeField]
	[Header("内野出口アンカー")]
	private Transform[] exitAnchor;
	/// <summary>入口アンカー</summary>
	[SerializeField]
	[Header("内野入口アンカー")]
	private Transform[] enterAnchor;
	/// <summary>入口中継アンカー</summary>
	[SerializeField]
	[Header("内野入口アンカー")]
	private Transform[] enterRelayAnchor;
	/// <summary>外野曲がり角アンカー(左)</summary>
	[SerializeField]
	[Header("外野曲がり角アンカー(左)")]
	private Transform[] leftOutfieldCornerAnchor;
	/// <summary>外野曲がり角アンカー(右)</summary>
	[SerializeField]
	[Header("外野曲がり角アンカー(右)")]
	private Transform[] rightOutfieldCornerAnchor;
	#endregion
	#region カメラ
	/// <summary>
	/// プレイヤー守備時のカメラターゲット
	/// </summary>
	[SerializeField]
	[Header("プレイヤー守備時のカメラターゲット")]
	private Transform playerDefenseCameraTarget;
	/// <summary>
	/// 基準位置
	/// </summary>
	private float cameraOffsetZ;
	/// <summary>
	/// カメラに関するデータ
	/// </summary>
	[SerializeField]
	[Header("カメラデータ")]
	private CameradData cameradData;
	#endregion
	#region シーンオブジェクト
	/// <summary>
	/// 机BC
	/// </summary>
	[SerializeField]
	[Header("机")]
	private BoxCollider desk;
	/// <summary>
	/// フィールドライト
	/// </summary>
	[SerializeField]
	[Header("ライト")]
	private Light fieldLight;
	/// <summary>
	/// フィールドMR
	/// </summary>
	[SerializeField]
	[Header("フィールド")]
	private MeshRenderer field;
	/// <summary>
	/// 床MR
	/// </summary>
	[SerializeField]
	[Header("床")]
	private MeshRenderer floor;
	#endregion
	#endregion
	#region ゲッタ―共通メソッド
	/// <summary>内野アンカー配列</summary>
	public Transform[] TeamAnchor { get { return teamAnchor; } }
	/// <summary>内野アンカー配列</summary>
	public Transform[] TeamInfieldAnchor { get { return teamInfieldAnchor; } }
	/// <summary>出口アンカー</summary>
	public Transform[] ExitAnchor { get { return exitAnchor; } }
	/// <summary>入口アンカー</summary>
	public Transform[] EnterAnchor { get { return enterAnchor; } }
	/// <summary>入口中継アンカー</summary>
	public Transform[] EnterRelayAnchor { get { return enterRelayAnchor; } }
	/// <summary>外野曲がり角アンカー(左)</summary>
	public Transform[] LeftOutfieldCornerAnchor { get { return leftOutfieldCornerAnchor; } }
	/// <summary>外野曲がり角アンカー(右)</summary>
	public Transform[] RightOutfieldCornerAnchor { get { return rightOutfieldCornerAnchor; } }
	/// <summary>チームのフォーメーションNo取得</summary>
	public int[] FormationNo { get { return formationNo; } }
	/// <summary>エリアNo</summary>
	public int AreaNo { get { return areaNo; } }
	#endregion
	/// <summary>フィールドオブジェクト</summary>
	StageData fieldObj = null;
	/// <summary>
	/// カメラ切り替えまでの時間
	/// </summary>
	private float cameraChangeInterval;
	/// <summary>フィールド反転フラグ</summary>
	private bool isReverseField;
	/// <summary>内野の初期Z位置</summary>
	private float[,] infieldDefaultLocalPosZ = new float[2, 6];
	/// <summary>内野の位置をずらす距離</summary>
	private float ADD_INFIELD_LOCAL_POS_Z = 1.75f;
	/// <summary>
	/// Lowest formation Y ratio allowed for an infield player; Init lifts a whole formation so that
	/// its lowest player lands on this value.
	/// </summary>
	private float MIN_INFIELD_DATA_POS_Y = 0.175f;

	/// <summary>背景サイズ</summary>
	private Vector3 gameShowSize = new Vector3(12f, 0, 24f);
	/// <summary>
	/// Clamp area used instead of gameShowSize in multi mode. Only its X and Z are read, as the
	/// width and depth the camera view must stay inside.
	/// </summary>
	private Vector3 gameShowSizeMulti = new Vector3(16f, 0, 26f);

	/// <summary>カメラのY位置</summary>
	private float[] CAMERA_DEF_Y = new float[] { 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f, 33.6f }; 
	/// <summary>カメラのZ位置</summary>
	private float CAMERA_DEF_Z = -1.3f;
	/// <summary>マルチ時のカメラY位置オフセット</summary>
	private float CAMERA_MULTI_OFFSET_Y = 6f;
	/// <summary>カメラの距離(ボールから)</summary>
	private float[] CAMERA_APPROACH_LENGTH = new float[] {
		13.5f	//0:美稲田
	,	13.5f	//1:神雲高校
	,	13.5f	//2:怒星原
	,	13.5f	//3:水浜学園
	,	13.5f	//4:ディアブロス
	,	13.5f	//5:ポーラ高校
	,	13.5f	//6:星高校
	,	13.5f	//7:桃鳥ビアンコ
	,   13.5f	//8:無星高校
	,   13.5f	//9:虹ケ丘高校
	,   13.5f	//10:蔵應館
	,   13.5f	//11:アトランタ
	,   13.5f	//12:ノース
	,   13.5f	//13:ミライ
	,   13.5f	//14:カマキリ
	,   13.5f	//15:ゾウノスケ
	,   13.5f	//16:ドラシール
	};
	/// <summary>
	/// カメラの基準位置
	/// </summary>
	private float[] CAMERA_ZOOM_OUT_OFFSET_Z = new float[] {
		0.38f	//0:美稲田
	,	0.38f	//1:神雲高校
	,	0.38f	//2:怒星原
	,	0.38f	//3:水浜学園
	,	0.38f	//4:ディアブロス
	,	0.38f	//5:ポーラ高校
	,	0.38f	//6:星高校
	,	0.38f	//7:桃鳥ビアンコ
	,   0.38f	//8:無星高校
	,   0.38f	//9:虹ケ丘高校
	,   0.38f	//10:蔵應館
	,   0.38f	//11:アトランタ
	,   0.38f	//12:ノース
	,   0.38f	//13:ミライ
	,   0.38f	//14:カマキリ
	,   0.38f	//15:ゾウノスケ
	,   0.38f	//16:ドラシール
	};
	/// <summary>
	/// カメラの基準位置
	/// </summary>
	private float[] CAMERA_OFFSET_Z = new float[] { 0.55f, 0.90f };
	/// <summary>
	/// カメラ初期角
	/// </summary>
	private float[] CAMERA_ROT = new float[] { 70f, 46f };
	/// <summary>
	/// カメラ位置(守備時)
	/// </summary>
	private float CAMERA_DEFENCE_OFFSET_Y = -12.5f;
	/// <summary>
	/// カメラ位置(守備時)
	/// </summary>
	private float CAMERA_DEFENCE_OFFSET_Z = -16.0f;

	/// <summary>
	/// Stage index chosen in Init. It indexes the per-stage camera arrays and the stage list, so
	/// each of those arrays needs at least one entry per stage.
	/// </summary>
	private int areaNo;
	/// <summary>
	/// Formation index for each of the two teams, filled in Init.
	/// </summary>
	private int[] formationNo = new int[2];

	/// <summary>
	/// Turns off the editor gizmos drawn by OnDrawGizmos.
	/// </summary>
	[SerializeField]
	[Header("ギズモ表示フラグ")]
	private bool isShowGizmos = true;

	/// <summary>
	/// Per-team formation override, where -1 means none. Both init routines apply it and then reset
	/// it to -1, so an override lasts for one initialisation only.
	/// </summary>
	public static int[] DebugNo = new int[] { -1, -1 };

	#region 共通メソッド
	/// <summary>
	/// フィールド初期化
	/// </summary>
	public void Init() {
		// A saved value of -1 means no stage was chosen, and that case is handled on the next
		// line.
		areaNo = GameSaveData.GetSelectArea();

		// Random.Range with int arguments excludes the upper bound, so the result runs from 0 to
		// stage count minus one.
		if(areaNo == -1) { areaNo = Random.Range(0, StageListManager.Instance.GetStageNum()); }
		// The per-stage zoom-out offset becomes slot 0, the offset used while the camera is pulled
		// back during set intervals and start standby.
		CAMERA_OFFSET_Z[0] = CAMERA_ZOOM_OUT_OFFSET_Z[areaNo];

		// Multi mode switches to a straight top-down view over a wider clamp area.
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
			// Zeroing both offsets keeps the view centred on its target, with no pull-back along
			// z.
			for (int i = 0; i < CAMERA_OFFSET_Z.Length; i++) {
				CAMERA_OFFSET_Z[i] = 0.0f;
			}
			// Setting both angles to 90 means the easing in UpdateMethod keeps the camera pointing
			// straight down in every state.
			for (int i = 0; i < CAMERA_ROT.Length; i++) {
				CAMERA_ROT[i] = 90f;
			}
			// Swaps in the larger clamp area (16 by 26 instead of 12 by 24).
			gameShowSize = gameShowSizeMulti;
			cameradData.camera.transform.SetLocalEulerAnglesX(90);
			// Raises the root by the multi offset, for example 33.6 + 6 = 39.6, so the wider area
			// fits in view.
			cameradData.root.transform.SetLocalPosition(0, CAMERA_DEF_Y[areaNo] + CAMERA_MULTI_OFFSET_Y, 0);
		} else {
			// Single mode starts at the set/standby angle (70) rather than the play angle (46), so
			// the first frames show the pulled-back view.
			cameradData.camera.transform.SetLocalEulerAnglesX(CAMERA_ROT[0]);
			cameradData.root.transform.SetLocalPosition(0f, CAMERA_DEF_Y[areaNo], CAMERA_DEF_Z);
		}
		// Caches half the field of view in the shared camera data.
		cameradData.fieldOfViewHalf = cameradData.camera.fieldOfView * 0.5f;
		// X is the distance between the two infield side lines and Z is the depth from the front
		// infield line to the centre circle, that is, one team's half. The ratio conversions and
		// formation placement scale by these values.
		fieldData.SetHalfCourtSize(fieldData.rightInfield.position.x - fieldData.leftInfield.position.x, fieldData.CenterCircle.position.z - fieldData.frontInfield.position.z);
		// formationNo, DebugNo, jumpBallAnchorList and teamInfieldAnchor are indexed by the same
		// i, so each needs as many entries as formationAnchorList has.
		for (int i = 0; i < formationAnchorList.Length; i++) {
			//フォーメーション初期化
			formationNo[i] = SchoolData.GetCommonFormationNo(i);
			//デバッグNoが-1以外の場合
			if (DebugNo[i] != -1) { formationNo[i] = DebugNo[i]; }
			//ポジション初期化
			float addPosY = 0;
			// Starting the minimum at the threshold means addPosY stays 0 unless some player lies
			// below it.
			float minDataPosY = MIN_INFIELD_DATA_POS_Y;
			// Every formation is read as having exactly six players.
			for(int j = 0; j < 6; j++) {
				if(minDataPosY > FormationListManager.Instance.GetData(formationNo[i]).playerData[j].pos.y) {
					minDataPosY = FormationListManager.Instance.GetData(formationNo[i]).playerData[j].pos.y;
				}
			}
			// Example: if the lowest player Y is 0.1, addPosY is 0.075 and all six players move up
			// by that amount. If every Y is at least 0.175, nothing moves.
			if(minDataPosY < MIN_INFIELD_DATA_POS_Y) {
				addPosY = MIN_INFIELD_DATA_POS_Y - minDataPosY;
			}
			for (int j = 0; j < 6; j++) {
				// The X ratio is centred by subtracting 0.5 and scaled by the court width, so 0.75
				// on a width of 8 gives 2. The Y ratio (after the lift) is scaled by the full
				// two-half depth, so 0.2 with a half depth of 5 gives 2.
				calcVec3 = new Vector3(
					(FormationListManager.Instance.GetData(formationNo[i]).playerData[j].pos.x - 0.5f) * fieldData.HalfCourtSize.x
					, 0
					, (FormationListManager.Instance.GetData(formationNo[i]).playerData[j].pos.y + addPosY) * fieldData.HalfCourtSize.z * 2
				);
				// Player 0's jump-ball anchor is not overwritten and keeps whatever position it
				// was given in the scene.
				if(j != 0) {
					jumpBallAnchorList[i].anchor[j].localPosition = calcVec3;
				}
				// Formation anchors sit 1.75 further along z than the jump-ball spot, less the
				// team infield anchor's own local z.
				calcVec3.z += ADD_INFIELD_LOCAL_POS_Z;
				calcVec3.z -= teamInfieldAnchor[i].localPosition.z;
				formationAnchorList[i].anchor[j].localPosition = calcVec3;
				// Stored as the baseline that SetInfieldFormation shifts forward or back from.
				infieldDefaultLocalPosZ[i, j] = calcVec3.z;
			}
		}
		// Clears the overrides so they do not carry into the next initialisation.
		for (int i = 0; i < DebugNo.Length; i++) { DebugNo[i] = -1; }
		// defPos is the camera's local position before any pull-back. The set/standby easing
		// targets it again each frame.
		cameradData.defPos = cameradData.camera.transform.localPosition;
		// View size depends on field of view, aspect and current height. Its y is compared against
		// the clamp area's z depth in the limit checks.
		cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());

		CalcManager.mCalcVector3 = cameradData.defPos;
		cameraOffsetZ = CAMERA_OFFSET_Z[0];
		// Pulls the camera back along z by a share of the view depth. For example, a view depth of
		// 20 with an offset of 0.38 moves it back 7.6.
		CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
		cameradData.camera.transform.localPosition = CalcManager.mCalcVector3;

		//マテリアル
		field.material = StageListManager.Instance.GetStageData(areaNo).fieldMaterial;
		// Field, floor and desk materials all come from the chosen stage's data.
		floor.material = StageListManager.Instance.GetStageData(areaNo).floorMaterial;

		//机
		desk.GetComponent<MeshRenderer>().material = StageListManager.Instance.GetStageData(areaNo).GetDeskMaterial();
		//フィールドオブジェクト生成
		fieldObj = StageListManager.Instance.InstantiateObj<GameObject>(areaNo, fieldData.fieldAnchor.transform.position, Quaternion.identity).GetComponent<StageData>();
		// The spawned stage object is parented under the field anchor; ReverseField later rotates
		// it along with the field and floor.
		fieldObj.transform.parent = fieldData.fieldAnchor.transform;
		// The ball's material follows the ball selection saved for the current main game mode.
		BallManager.Instance.GetBall().SetMaterial(BallListManager.Instance.GetMaterial(GameSaveData.GetSelectBallNo((int)GameSaveData.GetSelectMainGameMode())));
	}

	/// <summary>
	/// フィールドの毎フレーム呼ばれる処理
	/// </summary>
	public void UpdateMethod() {
		//カメラの移動処理
		switch (MainGameManager.Instance.GetGameState()) {
			//カメラを手前に(ゲームセット解説)
			case MainGameManager.GameState.SET_INTERVAL:
			// Set intervals and start standby share the pulled-back view, which uses angle slot 0
			// and offset slot 0.
			case MainGameManager.GameState.GAME_START_STANDBY:
				// The default branch re-arms this timer to 1 every frame, so after play stops the
				// camera holds still for one second before it starts to move.
				cameraChangeInterval -= Time.deltaTime;
				if (cameraChangeInterval <= 0) {
					CalcManager.mCalcVector3 = cameradData.camera.transform.localEulerAngles;
					CalcManager.mCalcVector3.x = CAMERA_ROT[0];
					// Eases the pitch towards the target with a factor of 2 × deltaTime, so the
					// motion slows as it closes in. Only X is changed; the other angles are copied
					// from the current values.
					cameradData.camera.transform.localEulerAngles = Vector3.Lerp(cameradData.camera.transform.localEulerAngles, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
					// Recomputed because the angle or height may have changed, and the offset and
					// clamp below use the new depth.
					cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());

					CalcManager.mCalcVector3 = cameradData.defPos;
					// The offset also eases, so the pull-back distance changes smoothly when
					// switching from play to the set view.
					cameraOffsetZ = Mathf.Lerp(cameraOffsetZ, CAMERA_OFFSET_Z[0], CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
					CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
					// Replaces the target with the nearest position whose view stays within the
					// clamp area.
					if (CheckCameraMoveLimitArea(CalcManager.mCalcVector3, cameraOffsetZ)) { CalcManager.mCalcVector3 = GetCameraMoveLimitAreaPos(CalcManager.mCalcVector3, cameraOffsetZ); }
					// The camera moves only part of the way each frame, towards the clamped
					// target.
					cameradData.camera.transform.localPosition = Vector3.Lerp(cameradData.camera.transform.localPosition, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
				}
				break;
			//ゲームプレイ時
			default:
				// Keeps the hold timer full during play so that the next set interval waits its
				// full second.
				cameraChangeInterval = 1f;
				CalcManager.mCalcVector3 = cameradData.camera.transform.localEulerAngles;
				// Play angle: 46 in single mode, 90 in multi mode.
				CalcManager.mCalcVector3.x = CAMERA_ROT[1];
				cameradData.camera.transform.localEulerAngles = Vector3.Lerp(cameradData.camera.transform.localEulerAngles, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED * Time.deltaTime);
				cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());

				// The target starts at the ball expressed in the camera root's local space, so X
				// always follows the ball.
				CalcManager.mCalcVector3 = cameradData.root.InverseTransformPoint(BallManager.Instance.GetBallPos());
				// Eases the pull-back towards the play offset (0.90, or 0 in multi mode).
				cameraOffsetZ = Mathf.Lerp(cameraOffsetZ, CAMERA_OFFSET_Z[1], CAMERA_MOVE_SPEED * Time.deltaTime);
				float speed = CAMERA_MOVE_SPEED;
				// In single mode, when this check on team 0 returns true, the target's Y and Z are
				// fixed at the defence spot while X still tracks the ball. The camera then follows
				// at the slower defence speed, and no view-based pull-back is applied.
				if(!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && CAC.MCM.CheckOpponentAttack(0)) {
					CalcManager.mCalcVector3.y = CAMERA_DEFENCE_OFFSET_Y;
					CalcManager.mCalcVector3.z = CAMERA_DEFENCE_OFFSET_Z;
					speed = CAMERA_MOVE_SPEED_DEFENCE;
				} else {
					// During GAME_START the camera sits 1.5 further below the root (−15 instead of
					// −13.5), and at −13.5 otherwise.
					if (CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_START)) {
                        CalcManager.mCalcVector3.y = -CAMERA_APPROACH_LENGTH[areaNo] - 1.5f;
                    } else {
                        CalcManager.mCalcVector3.y = -CAMERA_APPROACH_LENGTH[areaNo];
                    }
					// Pulls the target back from the ball by the view depth × offset. For example,
					// a depth of 20 × 0.9 puts it 18 behind the ball.
					CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
				}
				// The clamp applies to both the defence target and the normal target.
				if (CheckCameraMoveLimitArea(CalcManager.mCalcVector3, cameraOffsetZ)) { CalcManager.mCalcVector3 = GetCameraMoveLimitAreaPos(CalcManager.mCalcVector3, cameraOffsetZ); }
				cameradData.camera.transform.localPosition = Vector3.Lerp(cameradData.camera.transform.localPosition, CalcManager.mCalcVector3, speed * Time.deltaTime);
				break;
		}
		// Recomputed after the move so the view size matches the camera's final pose for this
		// frame's queries and the next frame.
		cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());
	}
	#region カメラ限界
	/// <summary>
	/// カメラが限界領域にいるか
	/// </summary>
	/// <param name="_offset">オフセット値</param>
	/// <returns></returns>
	private bool CheckCameraMoveLimitArea(float _offset) { return CheckCameraMoveLimitArea(cameradData.camera.transform.localPosition, _offset ); }
	/// <summary>
	/// カメラが限界領域にいるか
	/// </summary>
	/// <param name="_localPos">チェックしたい座標</param>
	/// <param name="_offset">オフセット値</param>
	/// <returns></returns>
	private bool CheckCameraMoveLimitArea(Vector3 _localPos, float _offset) {
		// Writes into the shared cameradData.offsetPos as a side effect; GetCameraMoveLimitAreaPos
		// overwrites it again.
		cameradData.offsetPos = _localPos;
		//現在視野範囲 < ゲーム内背景範囲
		if (cameradData.viewSize.y < gameShowSize.z) {
			// Depth is checked only when the view is shallower than the area. Example with an area
			// depth of 24, view depth of 20 and offset of 0.9: the limit is −12 − 18 = −30, so
			// this trips when z − 10 < −30, that is, when z < −20.
			if (cameradData.offsetPos.z - cameradData.viewSize.y * 0.5f < -gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
				return true;
			}
			// Same example: the far edge trips when z + 10 > 12 − 18 = −6, that is, when z > −16.
			// This leaves −20 to −16 as the allowed range.
			if (cameradData.offsetPos.z + cameradData.viewSize.y * 0.5f > gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
				return true;
			}
		}
		// Width is checked without any offset, and only when the view is narrower than the area.
		// An axis whose view is wider than the area is never limited.
		if (cameradData.viewSize.x < gameShowSize.x) {
			if (cameradData.offsetPos.x - cameradData.viewSize.x * 0.5f < -gameShowSize.x * 0.5f) {
				return true;
			}
			if (cameradData.offsetPos.x + cameradData.viewSize.x * 0.5f > gameShowSize.x * 0.5f) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// カメラが限界領域にいない位置を取得
	/// </summary>
	/// <param name="_offset">オフセット値</param>
	/// <returns></returns>
	private Vector3 GetCameraMoveLimitAreaPos(float _offset) { return GetCameraMoveLimitAreaPos( cameradData.camera.transform.localPosition, _offset ); }
	/// <summary>
	/// カメラが限界領域にいない位置を取得
	/// </summary>
	/// <param name="_localPos">チェックしたい座標</param>
	/// <param name="_offset">オフセット値</param>
	/// <returns></returns>
	private Vector3 GetCameraMoveLimitAreaPos(Vector3 _localPos, float _offset) {
		// The same conditions as the check, except that each axis now snaps to the edge it crossed
		// instead of returning. The else-if means only one edge per axis is applied.
		cameradData.offsetPos = _localPos;
		//現在視野範囲 < ゲーム内背景範囲
		if (cameradData.viewSize.y < gameShowSize.z) {
			if (cameradData.offsetPos.z - cameradData.viewSize.y * 0.5f < -gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
				// Snaps to the near bound; in the depth example above this gives −12 + 10 − 18 =
				// −20.
				cameradData.offsetPos.z = -gameShowSize.z * 0.5f + cameradData.viewSize.y * 0.5f - cameradData.viewSize.y * _offset;
			} else if (cameradData.offsetPos.z + cameradData.viewSize.y * 0.5f > gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
				// Snaps to the far bound; in the same example this gives 12 − 10 − 18 = −16.
				cameradData.offsetPos.z = gameShowSize.z * 0.5f - cameradData.viewSize.y * 0.5f - cameradData.viewSize.y * _offset;
			}
		}
		if (cameradData.viewSize.x < gameShowSize.x) { 
			if (cameradData.offsetPos.x - cameradData.viewSize.x * 0.5f < -gameShowSize.x * 0.5f) {
				// With an area width of 12 and a view width of 8, x is kept between −2 and 2.
				cameradData.offsetPos.x = -gameShowSize.x * 0.5f + cameradData.viewSize.x * 0.5f;
			} else if (cameradData.offsetPos.x + cameradData.viewSize.x * 0.5f > gameShowSize.x * 0.5f) {
				cameradData.offsetPos.x = gameShowSize.x * 0.5f - cameradData.viewSize.x * 0.5f;
			}
		}
		return cameradData.offsetPos;
	}
	#endregion
	#region コート位置に関する処理
	/// <summary>
	/// フィールド内かチェックする
	/// </summary>
	/// <param name="_pos">ボールの座標</param>
	/// <param name="_objRadius">オブジェクトの幅</param>
	/// <returns>フィールド内か(イン　true アウト false)</returns>
	public bool CheckInCourt(Vector3 _pos, float _objRadius = 0.0f) {
		// True if the point is inside the whole infield (front line to back line) or inside either
		// outfield strip. Each bound is moved inwards by _objRadius, so a wider object must sit
		// further from the lines.
		if(CalcManager.CheckRange(_pos.x, fieldData.leftInfield.position.x + _objRadius, fieldData.rightInfield.position.x - _objRadius)) {
			if(CalcManager.CheckRange(_pos.z, fieldData.frontInfield.position.z + _objRadius, fieldData.backInfield.position.z - _objRadius)) {
					return true;
			}
		}
		// The two outfield strips share the outer side lines and differ only in their z ranges.
		if(CalcManager.CheckRange(_pos.x, fieldData.leftOutfield.position.x + _objRadius, fieldData.rightOutfield.position.x - _objRadius)) {
			if(CalcManager.CheckRange(_pos.z, fieldData.frontFrontOutfield.position.z + _objRadius, fieldData.frontBackOutfield.position.z - _objRadius)) {
				return true;
			}
			if (CalcManager.CheckRange(_pos.z, fieldData.backFrontOutfield.position.z + _objRadius, fieldData.backBackOutfield.position.z - _objRadius)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// フィールド内かチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInAllfield(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		return CheckInInfield(_teamNo, _pos, _objRadius) || CheckInOutfield(_teamNo, _pos, _objRadius);
	}
	/// <summary>
	/// 内野かチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInInfield(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		// Team 0 owns the half from the front line to the centre circle. Any other team number is
		// given the half from the centre circle to the back line.
		if(_teamNo == 0) {
			if (CalcManager.CheckRange(_pos.x, fieldData.leftInfield.position.x + _objRadius, fieldData.rightInfield.position.x - _objRadius)) {
				if (CalcManager.CheckRange(_pos.z, fieldData.frontInfield.position.z + _objRadius, fieldData.CenterCircle.position.z - _objRadius)) {
					return true;
				}
			}
		} else
		if (CalcManager.CheckRange(_pos.x, fieldData.leftInfield.position.x + _objRadius, fieldData.rightInfield.position.x - _objRadius)) {
			if (CalcManager.CheckRange(_pos.z, fieldData.CenterCircle.position.z + _objRadius, fieldData.backInfield.position.z - _objRadius)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 外野かチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInOutfield(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		// A team's outfield lies behind the opponent's half: team 1 uses the front strip and every
		// other value uses the back strip. Points inside the opponent's infield are excluded.
		if (CalcManager.CheckRange(_pos.x, fieldData.leftOutfield.position.x + _objRadius, fieldData.rightOutfield.position.x - _objRadius)) {
			if (_teamNo == 1) {
				if (CalcManager.CheckRange(_pos.z, fieldData.frontFrontOutfield.position.z + _objRadius, fieldData.frontBackOutfield.position.z - _objRadius)) {
					if(!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			} else {
				if (CalcManager.CheckRange(_pos.z, fieldData.backFrontOutfield.position.z + _objRadius, fieldData.backBackOutfield.position.z - _objRadius)) {
					if (!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// サイドラインかチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInOutfieldSide(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		// Side zone: within the outer side lines and between the front infield line and the inner
		// front outfield line (back equivalents for other teams), minus the opponent's infield.
		// This leaves the bands beside that half.
		if (CalcManager.CheckRange(_pos.x, fieldData.leftOutfield.position.x + _objRadius, fieldData.rightOutfield.position.x - _objRadius)) {
			if (_teamNo == 1) {
				if (CalcManager.CheckRange(_pos.z, fieldData.frontInfield.position.z + _objRadius, fieldData.frontBackOutfield.position.z - _objRadius)) {
					if (!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			} else {
				if (CalcManager.CheckRange(_pos.z, fieldData.backFrontOutfield.position.z + _objRadius, fieldData.backInfield.position.z - _objRadius)) {
					if (!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// バックラインかチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInOutfieldCenter(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		// Centre zone: uses the infield side lines, so it covers only the end strip directly
		// behind the opponent's half.
		if (CalcManager.CheckRange(_pos.x, fieldData.leftInfield.position.x + _objRadius, fieldData.rightInfield.position.x - _objRadius)) {
			if (_teamNo == 1) {
				if (CalcManager.CheckRange(_pos.z, fieldData.frontFrontOutfield.position.z + _objRadius, fieldData.frontBackOutfield.position.z - _objRadius)) {
					if (!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			} else {
				if (CalcManager.CheckRange(_pos.z, fieldData.backFrontOutfield.position.z + _objRadius, fieldData.backBackOutfield.position.z - _objRadius)) {
					if (!CheckInInfield(1 - _teamNo, _pos, _objRadius)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// コーナーラインかチェックする
	/// </summary>
	/// <param name="_teamNo">チームNo</param>
	/// <param name="_pos"></param>
	/// <param name="_objRadius"></param>
	/// <returns></returns>
	public bool CheckInOutfieldCorner(int _teamNo, Vector3 _pos, float _objRadius = 0.0f) {
		// Corner means part of the team's outfield that is neither the side zone nor the centre
		// zone.
		return CheckInOutfield(_teamNo, _pos, _objRadius) && !CheckInOutfieldSide(_teamNo, _pos, _objRadius) && !CheckInOutfieldCenter(_teamNo, _pos, _objRadius);
	}
	/// <summary>
	/// ライン割れ方向を調べる
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_lineOutPos"></param>
	/// <returns>ライン割れの方向</returns>
	public DirType CheckLineOutDir(Vector3 _pos, ref Vector3 _lineOutPos) {
		return DirType.FRONT;
	}

	/// <summary>
	/// ローカル座標への変換
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public Vector3 ConvertLocalPos(Vector3 _pos, int _teamNo) {
		// Uses the team's anchor as the frame, so the same local position maps to mirrored spots
		// for the two teams when their anchors face opposite ways.
		return teamAnchor[_teamNo].InverseTransformPoint(_pos);
	}
	/// <summary>
	/// ワールド座標への変換
	/// </summary>
	/// <param name="_localPos"></param>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public Vector3 ConvertWorldPos(Vector3 _localPos, int _teamNo) {
		return teamAnchor[_teamNo].TransformPoint(_localPos);
	}
	/// <summary>
	/// ローカル割合座標への変換
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public Vector3 ConvertLocalPosPer(Vector3 _pos, int _teamNo) {
		Vector3 localPos = teamAnchor[_teamNo].InverseTransformPoint(_pos);
		Vector3 retV3 = new Vector3();
		// X is divided by the court width and Z by the full two-half depth, and Y is dropped. For
		// example, local (2, y, 4) with a width of 8 and a half depth of 5 gives (0.25, 0, 0.4).
		// This needs HalfCourtSize to have been set by initialisation first.
		retV3.x = localPos.x / fieldData.HalfCourtSize.x;
		retV3.z = localPos.z / (fieldData.HalfCourtSize.z * 2);
		retV3.y = 0;
		return retV3;
	}
	/// <summary>
	/// ローカル割合座標からワールド座標への変換
	/// </summary>
	/// <param name="_posPer"></param>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public Vector3 ConvertPosPerToWorld(Vector3 _posPer, int _teamNo) {
		// Inverse of ConvertLocalPosPer: (0.25, 0, 0.4) with the same sizes becomes local (2, 0,
		// 4) before the anchor transform is applied.
		_posPer.x = _posPer.x * fieldData.HalfCourtSize.x;
		_posPer.z = _posPer.z * (fieldData.HalfCourtSize.z * 2);
		_posPer.y = 0;
		return teamAnchor[_teamNo].TransformPoint(_posPer);
	}
	/// <summary>
	/// フィールドの左右を反転
	/// </summary>
	/// <param name="_setNo"></param>
	public void ReverseField(int _setNo) {
		// Toggles on every call. Only a toggle to "reversed" turns the field objects; toggling
		// back resets only the camera rotation anchor.
		isReverseField = !isReverseField;
		if (isReverseField) {
			Debug.Log("反転する");
			// Set parity picks the facing: odd sets turn field, floor and stage object to 180 and
			// the desk to 270, while even sets restore 0 and 90.
			if(_setNo % 2 == 1) {
				field.transform.SetLocalEulerAnglesY(180.0f);
				floor.transform.SetLocalEulerAnglesY(180.0f);
				fieldObj.transform.SetLocalEulerAnglesY(180.0f);
				desk.transform.SetLocalEulerAnglesY(270.0f);
			} else {
				field.transform.SetLocalEulerAnglesY(0.0f);
				floor.transform.SetLocalEulerAnglesY(0.0f);
				fieldObj.transform.SetLocalEulerAnglesY(0.0f);
				desk.transform.SetLocalEulerAnglesY(90.0f);
			}
			// Turning the camera rotation anchor half a turn keeps the view matched to the
			// reversed field.
			cameradData.rotationAnchor.SetEulerAnglesY(180.0f);
		} else {
			Debug.Log("もとに戻す");
			cameradData.rotationAnchor.SetEulerAnglesY(0.0f);
		}
	}
	/// <summary>
	/// フィールドの左右を反転 アニメ
	/// </summary>
	/// <param name="_time">演出時間</param>
	public void StartCameraReverseAnimation(float _time) {
		// Tweens the rotation anchor's local Y back to 0 over _time with an ease-out cubic curve,
		// undoing the 180 turn set by ReverseField.
		iTween.RotateTo(cameradData.rotationAnchor.gameObject, iTween.Hash(
			  iTween.PARAM_LIST.IS_LOCAL, true
			, iTween.PARAM_LIST.Y, 0
			, iTween.PARAM_LIST.TIME, _time
			, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
			, iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(() => {
				// Snaps to exactly 0 when the tween ends, so no small leftover angle remains.
				cameradData.rotationAnchor.SetEulerAnglesY(0.0f);
			})
		));
	}
	#endregion
	/// <summary>
	/// ボールが相手のエリアかチェックする
	/// </summary>
	/// <returns></returns>
	public int CheckBallWhichTeamArea() {
		// A ball exactly on the centre line counts as team 1's side.
		if (BallManager.Instance.GetBallPos().z < GetAnchors().CenterCircle.position.z) {
			return 0;
		} else {
			return 1;
		}
	}
	/// <summary>
	/// ボールが相手のエリアかチェックする
	/// </summary>
	/// <returns></returns>
	public bool CheckBallWhichTeamArea(int _teamNo) {
		// True when the ball is in the given team's infield or its outfield.
		return CheckInAllfield(_teamNo, BallManager.Instance.GetBallPos());
	}
	/// <summary>
	/// 	ボールが相手のエリアかチェックする
	/// </summary>
	/// <param name="_pos"></param>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public bool CheckPosWhichTeamArea(Vector3 _pos, int _teamNo) {
		// Same centre-line split as CheckBallWhichTeamArea, so a point exactly on the centre
		// belongs to team 1.
		if(_pos.z < GetAnchors().CenterCircle.position.z) {
			return _teamNo == 0;
		} else {
			return _teamNo == 1;
		}
	}
	public bool CheckBallThrowAirTeam(int _teamNo) {
		// A z speed of 1 or less counts as not thrown, and the method returns false for both
		// teams.
		if(Mathf.Abs( BallManager.Instance.GetBall().GetRigid().velocity.z ) <= 1.0f) { return false; }
		// Moving towards negative z matches team 0 and moving towards positive z matches team 1.
		if(BallManager.Instance.GetBall().GetRigid().velocity.z < 0) {
			return _teamNo == 0;
		} else {
			return _teamNo == 1;
		}
	}
	/// <summary>
	/// ボールが地面に着いているか
	/// </summary>
	/// <returns></returns>
	public bool CheckBallAir() {
		// Airborne means the ball is higher than 1.5 times its size.
		return BallManager.Instance.GetBallPos(false, true).y > BallManager.Instance.GetBallSize() * 1.5f;
	}
	/// <summary>
	/// 制限区域にいるか
	/// </summary>
	/// <param name="_chara">チェックしたいキャラクター</param>
	/// <param name="_my">自キャラか</param>
	/// <returns></returns>
	public bool CheckInLimitArea(CharacterScript _chara, bool _my = true) {
		// With _my false the team flips: 0 becomes 1 and any other value becomes 0.
		int teamNo = _my ? _chara.TeamNo : (_chara.TeamNo == 0 ? 1 : 0);
		return CheckInLimitArea(_chara.transform.position, teamNo);
	}
	/// <summary>
	/// 制限区域にいるか
	/// </summary>
	/// <param name="_pos">チェックしたい座標</param>
	/// <param name="_teamNo">チームNo</param>
	/// <returns></returns>
	public bool CheckInLimitArea(Vector3 _pos, int _teamNo) {
		// Axis-aligned box centred on the team's limit-area transform with the shared size; height
		// is ignored.
		return CalcManager.CheckRange(_pos.x, fieldData.LimitArea[_teamNo].position.x - fieldData.LimitAreaSize.x * 0.5f, fieldData.LimitArea[_teamNo].position.x + fieldData.LimitAreaSize.x * 0.5f)
			&& CalcManager.CheckRange(_pos.z, fieldData.LimitArea[_teamNo].position.z - fieldData.LimitAreaSize.z * 0.5f, fieldData.LimitArea[_teamNo].position.z + fieldData.LimitAreaSize.z * 0.5f);
	}
	/// <summary>
	/// キャラがパスターゲット領域にいるか
	/// </summary>
	/// <param name="_chara"></param>
	/// <returns></returns>
	public bool CheckCharaGoodThrowPosition(CharacterScript _chara) {
		// Outfield players always count as well placed. Others must sit strictly between the two
		// CPU throw lines on z.
		if (_chara.CheckPositionState(CharacterScript.PositionState.OUT)) { return true; }
		return fieldData.frontCpuThrowLine.position.z < _chara.GetPos().z && _chara.GetPos().z < fieldData.backCpuThrowLine.position.z;
	}
	/// <summary>
	/// リングの下にいるか
	/// </summary>
	/// <param name="_chara">チェックしたいキャラクター</param>
	/// <param name="_my">自キャラか</param>
	/// <returns></returns>
	public bool CheckUnderGoal(CharacterScript _chara, bool _my = true) {
		// Same team flip as CheckInLimitArea: _my false checks the opponent's goal.
		int teamNo = _my ? _chara.TeamNo : (_chara.TeamNo == 0 ? 1 : 0);
		Vector3 goalPos = goalList[teamNo].transform.position;
		// Flattening the goal to the character's height makes this a horizontal distance, compared
		// against the character's body size.
		goalPos.y = _chara.GetPos().y;
		return (goalPos - _chara.GetPos()).magnitude <= _chara.GetCharaBodySize();
	}
	/// <summary>
	/// ゴールキック用の座標を取得
	/// </summary>
	/// <param name="_teamNo"></param>
	/// <param name="_ballPos">false:ゴールの位置 true:ボールの場所</param>
	/// <returns></returns>
	public Vector3 GetGoalKickPos(int _teamNo, bool _ballPos = false) {
		return CalcManager.mVector3Zero;
	}
	public Transform GetObjAnchor() { return objAnchor; }
	/// <summary>
	/// These accessors index directly with no range checks: team 0 or 1, and a slot within that
	/// team's anchor list.
	/// </summary>
	public Transform GetFormationAnchor(int _teamNo, int _no) { return formationAnchorList[_teamNo].anchor[_no]; }
	public Vector3 GetFormationPos(int _teamNo, int _no) { return formationAnchorList[_teamNo].anchor[_no].position; }
	public Transform GetJumpBallAnchor(int _teamNo, int _no) { return jumpBallAnchorList[_teamNo].anchor[_no]; }
	public Vector3 GetJumpBallPos(int _teamNo, int _no) { return jumpBallAnchorList[_teamNo].anchor[_no].position; }
	public Transform GetOutfieldFormationAnchor(int _teamNo, int _no, int _outCharaNum) {
		// Picks the anchor set for 2 to 7 outfield players. Any other count returns null, so
		// GetOutfieldFormationPos needs a count in that range.
		switch(_outCharaNum) {
			case 2: return outfieldFormationTwoAnchorList[_teamNo].anchor[_no];
			case 3: return outfieldFormationThreeAnchorList[_teamNo].anchor[_no];
			case 4: return outfieldFormationFourAnchorList[_teamNo].anchor[_no];
			case 5: return outfieldFormationFiveAnchorList[_teamNo].anchor[_no];
			case 6: return outfieldFormationSixAnchorList[_teamNo].anchor[_no];
			case 7: return outfieldFormationSevenAnchorList[_teamNo].anchor[_no];
			default: return null;
		}
	}
	public Vector3 GetOutfieldFormationPos(int _teamNo, int _no, int _outCharaNum) {
		return GetOutfieldFormationAnchor(_teamNo, _no, _outCharaNum).position;
	}
	public FieldData GetAnchors() { return fieldData; }
	public GameObject GetCourtLineWall() { return courtLineWall; }
	public GoalScript GetGoal(int _no) { return goalList[_no]; }
	public Transform GetMyGoal(int _teamNo) { return goalList[_teamNo].TargetAnchor; }
	public Transform GetMyBackboard(int _teamNo) { return goalList[_teamNo].GetBackboardCollider().transform; }
	/// <summary>
	/// A team's end line is the infield line on its own side: front for team 0, back otherwise.
	/// </summary>
	public Transform GetMyEndLine(int _teamNo) { return _teamNo == 0 ? fieldData.frontInfield : fieldData.backInfield; }
	/// <summary>
	/// The opponent is the other index, so any value other than 0 maps to goal 0.
	/// </summary>
	public Transform GetOpponentGoal(int _teamNo) { return goalList[_teamNo == 0 ? 1 : 0].TargetAnchor; }
	public GoalScript GetOpponentGoalData(int _teamNo) { return goalList[_teamNo == 0 ? 1 : 0]; }
	public Transform GetOpponentBackboard(int _teamNo) { return goalList[_teamNo == 0 ? 1 : 0].GetBackboardCollider().transform; }
	public FieldData GetFieldData() {
		return fieldData;
	}
	/// <summary>
	/// カメラの高さ取得
	/// </summary>
	/// <returns></returns>
	public float GetCameraHeight() { return cameradData.camera.transform.position.y - objAnchor.transform.position.y; }
	public Camera Get3dCamera() { return cameradData.camera; }
	/// <summary>
	/// ボールと自チームのゴール間の距離
	/// </summary>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public float GetDistanceBallFromMyGoal(int _teamNo) {
		// Goal height is set to the ball's height, so the result is the horizontal distance.
		Vector3 goalPos = CAC.FM.GetGoal(_teamNo).TargetAnchor.position;
		goalPos.y = CAC.BM.GetBallPos().y;
		return CalcManager.Length( goalPos, CAC.BM.GetBallPos() );
	}
	/// <summary>
	/// ボールと相手チームのゴール間の距離
	/// </summary>
	/// <param name="_teamNo"></param>
	/// <returns></returns>
	public float GetDistanceBallFromOpponentGoal(int _teamNo) {
		Vector3 goalPos = CAC.FM.GetGoal(_teamNo == 0 ? 1 : 0).TargetAnchor.position;
		goalPos.y = CAC.BM.GetBallPos().y;
		return CalcManager.Length( goalPos, CAC.BM.GetBallPos() );
	}
	/// <summary>
	/// Returns the ball position if it lies inside the outer court rectangle. Otherwise it returns
	/// the point where the line from the character towards the ball meets that rectangle's edge.
	/// </summary>
	public Vector3 GetHandOverBallPos(CharacterScript _chara) {
		Vector3 ballPos = CAC.BM.GetBallPos();
		Vector3 charaPos = _chara.GetPos();
		if (CalcManager.CheckRange(ballPos.x, fieldData.leftOutfield.position.x, fieldData.rightOutfield.position.x)) {
			if (CalcManager.CheckRange(ballPos.z, fieldData.frontFrontOutfield.position.z, fieldData.backBackOutfield.position.z)) {
				return ballPos;
			}
		} 
		// Only the signs of the direction choose which side line and which end line to aim at.
		Vector3 edgeVec = ballPos - charaPos;
		bool edgeVecSignX = edgeVec.x > 0;
		bool edgeVecSignZ = edgeVec.z > 0;
		float distanceX = (edgeVecSignX ? fieldData.rightOutfield.position.x : fieldData.leftOutfield.position.x) - charaPos.x;
		float distanceZ = (edgeVecSignZ ? fieldData.backBackOutfield.position.z : fieldData.frontFrontOutfield.position.z) - charaPos.z;
		// Each ratio is how far along the direction that edge is reached; the smaller one is hit
		// first.
		float ratioX = distanceX / edgeVec.x;
		float ratioZ = distanceZ / edgeVec.z;
		Vector3 resultPos = charaPos;
		// Example: character at the origin, ball at (10, 5), edges at x = 6 and z = 15. Then
		// ratioX is 0.6 and ratioZ is 3, so the side is hit first and the result is (6, 3).
		if (ratioX > ratioZ) {
			resultPos.z += distanceZ;
			resultPos.x += ratioZ * edgeVec.x;
		} else {
			resultPos.x += distanceX;
			resultPos.z += ratioX * edgeVec.z;
		}
		return resultPos;
	}

	public Transform[] GetWayToOutfieldAnchor(CharacterScript _chara, int _outCharaNum) {
		// Only infield characters get a route; every other state returns null.
		if(!_chara.CheckPositionState(CharacterScript.PositionState.IN)) { return null; }
		// The destination is the last slot of the formation for the given outfield count.
		Transform destAnchor = GetOutfieldFormationAnchor(_chara.TeamNo, _outCharaNum - 1, _outCharaNum);
		Vector3 edgeVec1 = rightOutfieldCornerAnchor[_chara.TeamNo].position - destAnchor.position;
		Vector3 edgeVec2 = exitAnchor[_chara.TeamNo].position - destAnchor.position;
		edgeVec1.y = edgeVec2.y = 0;
		// If the corner and the exit lie in the same direction from the destination, the route
		// goes through the right corner. Otherwise it goes straight from the exit to the
		// destination.
		if(Vector3.Dot(edgeVec1, edgeVec2) > 0) {
			return new Transform[] { exitAnchor[_chara.TeamNo], rightOutfieldCornerAnchor[_chara.TeamNo], destAnchor };
		}
		return new Transform[] { exitAnchor[_chara.TeamNo], destAnchor };
	}
	public Vector3[] GetWayToOutfieldPos(CharacterScript _chara, int _outCharaNum) {
		if(!_chara.CheckPositionState(CharacterScript.PositionState.IN)) { return null; }
		Transform[] target = GetWayToOutfieldAnchor(_chara, _outCharaNum);
		if(target.Length == 3) {
			// Positions come back in reverse order, with the destination first and the exit last.
			return new Vector3[] { target[2].position, target[1].position, target[0].position };
		}
		return new Vector3[] { target[1].position, target[0].position };
	}

	public Transform[] GetWayToInfieldAnchor(CharacterScript _chara) {
		// Only outfield characters get a route back; every other state returns null.
		if (!_chara.CheckPositionState(CharacterScript.PositionState.OUT)) { return null; }
		Vector3 edgeVec1 = leftOutfieldCornerAnchor[_chara.TeamNo].position - _chara.GetPos();
		Vector3 edgeVec2 = enterRelayAnchor[_chara.TeamNo].position - _chara.GetPos();
		edgeVec1.y = edgeVec2.y = 0;
		// The left corner is added as the first stop only when the corner and the relay lie on the
		// same side of the character. The route always ends relay, then entrance.
		if (Vector3.Dot(edgeVec1, edgeVec2) > 0) {
			return new Transform[] { leftOutfieldCornerAnchor[_chara.TeamNo], enterRelayAnchor[_chara.TeamNo], enterAnchor[_chara.TeamNo] };
		}
		return new Transform[] { enterRelayAnchor[_chara.TeamNo], enterAnchor[_chara.TeamNo] };
	}
	public Vector3[] GetWayToInfieldPos(CharacterScript _chara) {
		if (!_chara.CheckPositionState(CharacterScript.PositionState.OUT)) { return null; }
		Transform[] target = GetWayToInfieldAnchor(_chara);
		// As with the outfield route, positions are reversed so the entrance comes first.
		if (target.Length == 3) {
			return new Vector3[] { target[2].position, target[1].position, target[0].position };
		}
		return new Vector3[] { target[1].position, target[0].position };
	}

	/// <summary>
	/// Only the sign of _scaleZ matters: positive moves each child 1.75 back from its baseline, and
	/// zero or negative moves it 1.75 forward.
	/// </summary>
	public void SetInfieldFormation(int _teamNo, float _rotY, float _scaleZ) {
		teamInfieldAnchor[_teamNo].SetLocalEulerAnglesY(_rotY);
		if(_scaleZ > 0) {
			for (int i = 0; i < teamInfieldAnchor[_teamNo].childCount; i++) {
				Transform child = teamInfieldAnchor[_teamNo].GetChild(i);
				// Child i reads baseline column i, so the anchor must have at most six children,
				// in formation order.
				child.SetLocalPositionZ(infieldDefaultLocalPosZ[_teamNo, i] - ADD_INFIELD_LOCAL_POS_Z);
			}
		} else {
			for (int i = 0; i < teamInfieldAnchor[_teamNo].childCount; i++) {
				Transform child = teamInfieldAnchor[_teamNo].GetChild(i);
				child.SetLocalPositionZ(infieldDefaultLocalPosZ[_teamNo, i] + ADD_INFIELD_LOCAL_POS_Z);
			}
		}
	}
	#endregion
	private void OnDrawGizmos() {
		// Editor-only drawing; the flag lets the scene hide it.
		if(!isShowGizmos) { return; }
		Gizmos.color = ColorPalet.lightgreen;
		// The circle is drawn only if its transform is assigned, while the limit boxes are drawn
		// unconditionally.
		if(fieldData.CenterCircle != null) {
			Gizmos.DrawWireSphere(fieldData.CenterCircle.position, fieldData.CenterCircleRadius);
		}
		for(int i = 0; i < fieldData.LimitArea.Length; i++) {
			Gizmos.DrawWireCube(fieldData.LimitArea[i].position, fieldData.LimitAreaSize);
		}
	}

	#region チュートリアル版初期化
	/// <summary>
	/// チュートリアルのフィールド初期化
	/// </summary>
	public void TutorialInit() {
		// Camera setup runs first because it fills HalfCourtSize and the formation anchors.
		TutorialCameraInit();
		// The local variable hides the areaNo field, so the tutorial always loads stage 0 here.
		// The field keeps its value, which TutorialCameraInit reads.
		int areaNo = 0;
		//マテリアル
		field.material = StageListManager.Instance.GetStageData(areaNo).fieldMaterial;
		floor.material = StageListManager.Instance.GetStageData(areaNo).floorMaterial;

		//机
		desk.GetComponent<MeshRenderer>().material = StageListManager.Instance.GetStageData(areaNo).GetDeskMaterial();
		//フィールドオブジェクト生成
		fieldObj = StageListManager.Instance.InstantiateObj<GameObject>(areaNo, fieldData.fieldAnchor.transform.position, Quaternion.identity).GetComponent<StageData>();
		fieldObj.transform.parent = fieldData.fieldAnchor.transform;
		// The tutorial always uses the single-mode ball selection.
		BallManager.Instance.GetBall().SetMaterial(BallListManager.Instance.GetMaterial(GameSaveData.GetSelectBallNo((int)GameSaveData.MainGameMode.SINGLE)));
	}
	/// <summary>
	/// チュートリアルのフィールドの毎フレーム呼ばれる処理
	/// </summary>
	public void TutorialUpdate() {
		// Runs the normal camera update, then during GAME_START pins the camera to the fixed
		// tutorial spot every frame.
		UpdateMethod();
		if (MainGameManager.Instance.CheckGameState(MainGameManager.GameState.GAME_START)) {
			TutorialCameraPosReset();
		}
	}

	/// <summary>
	/// チュートリアル版カメラ初期化
	/// </summary>
	public void TutorialCameraInit() {
		// Unlike Init, this starts at the play angle (slot 1) and makes no multi-mode adjustments.
		CAMERA_OFFSET_Z[0] = CAMERA_ZOOM_OUT_OFFSET_Z[areaNo];
		cameradData.camera.transform.SetLocalEulerAnglesX(CAMERA_ROT[1]);
		cameradData.root.transform.SetLocalPosition(0, CAMERA_DEF_Y[areaNo], CAMERA_DEF_Z);
		cameradData.fieldOfViewHalf = cameradData.camera.fieldOfView * 0.5f;
		fieldData.SetHalfCourtSize(fieldData.rightInfield.position.x - fieldData.leftInfield.position.x, fieldData.CenterCircle.position.z - fieldData.frontInfield.position.z);
		for (int i = 0; i < formationAnchorList.Length; i++) {
			//フォーメーション初期化
			formationNo[i] = SchoolData.GetCommonFormationNo(i);
			//デバッグNoが-1以外の場合
			if (DebugNo[i] != -1) { formationNo[i] = DebugNo[i]; }
			//ポジション初期化
			for (int j = 0; j < 6; j++) {
				// Always reads formation data 1, with no upward lift. The 1.75 shift is already
				// included, so the jump-ball anchors get the shifted z too, including player 0's.
				calcVec3 = new Vector3(
					(FormationListManager.Instance.GetData(1).playerData[j].pos.x - 0.5f) * fieldData.HalfCourtSize.x
					, 0
					, (FormationListManager.Instance.GetData(1).playerData[j].pos.y) * fieldData.HalfCourtSize.z * 2 + ADD_INFIELD_LOCAL_POS_Z
				);
				jumpBallAnchorList[i].anchor[j].localPosition = calcVec3;
				// Formation anchors subtract the infield anchor's local z, exactly as in Init.
				calcVec3.z -= teamInfieldAnchor[i].localPosition.z;
				formationAnchorList[i].anchor[j].localPosition = calcVec3;
				infieldDefaultLocalPosZ[i, j] = calcVec3.z;
			}
		}
		// Clears the overrides, as in Init.
		for (int i = 0; i < DebugNo.Length; i++) { DebugNo[i] = -1; }
		cameradData.defPos = cameradData.camera.transform.localPosition;
		cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());
		CalcManager.mCalcVector3 = cameradData.defPos;
		CalcManager.mCalcVector3.y -= 12f;
		CalcManager.mCalcVector3.z -= 5f;
		// Starts the offset from the stage zoom-out value before the reset below replaces it.
		cameraOffsetZ = CAMERA_OFFSET_Z[0];
		TutorialCameraPosReset();
	}
	/// <summary>
	/// チュートリアル版カメラ位置リセット
	/// </summary>
	public void TutorialCameraPosReset() {
		// Places the camera at the same fixed spot as the defence view (0, −12.5, −16) in root
		// space.
		cameradData.camera.transform.localPosition = new Vector3(0f, CAMERA_DEFENCE_OFFSET_Y, CAMERA_DEFENCE_OFFSET_Z);
		// Matches the single-mode play offset, so UpdateMethod's easing does not drift after the
		// reset.
		cameraOffsetZ = 0.9f;
	}
	#endregion

	#region 構造体
	/// <summary>
	/// Line-marker transforms for the court. The range tests pass each left/front marker as the
	/// lower bound, so those markers must lie at lower x or z than their partners.
	/// </summary>
	[System.Serializable]
	public struct FieldData {
		[Header("フィールドアンカー")]
		public Transform fieldAnchor;
		[Header("内野ライン(奥)")]
		public Transform backInfield;
		[Header("内野ライン(手前)")]
		public Transform frontInfield;
		[Header("内野サイドライン(左)")]
		public Transform leftInfield;
		[Header("内野サイドライン(右)")]
		public Transform rightInfield;
		[Header("外野ライン(奥の奥側)")]
		public Transform backBackOutfield;
		[Header("外野ライン(奥の手前側)")]
		public Transform backFrontOutfield;
		[Header("外野ライン(手前の手前側)")]
		public Transform frontFrontOutfield;
		[Header("外野ライン(手前の奥側)")]
		public Transform frontBackOutfield;
		[Header("外野サイドライン(左)")]
		public Transform leftOutfield;
		[Header("外野サイドライン(右)")]
		public Transform rightOutfield;
		[Header("CPUの投球基準ライン(奥)")]
		public Transform backCpuThrowLine;
		[Header("CPUの投球基準ライン(手前)")]
		public Transform frontCpuThrowLine;

		/// <summary>
		/// Its z position splits the court into team 0's half (lower z) and team 1's half.
		/// </summary>
		[SerializeField]
		[Header("センターサークル")]
		private Transform centerCircle;
		[SerializeField]
		[Header("センターサークル半径")]
		private float centerCircleRadius;
		/// <summary>
		/// Not serialized; it stays zero until SetHalfCourtSize runs during initialisation.
		/// </summary>
		private Vector3 halfCourtSize;

		/// <summary>
		/// Indexed by team number, and all boxes share one size.
		/// </summary>
		[SerializeField]
		[Header("制限区域")]
		private Transform[] limitArea;
		[SerializeField]
		[Header("制限区域")]
		private Vector3 limitAreaSize;

		public Transform CenterCircle { get { return centerCircle; } }
		public float CenterCircleRadius { get { return centerCircleRadius; } }
		public Vector3 HalfCourtSize { get { return halfCourtSize; } }
		/// <summary>
		/// Only X and Z are written, so Y stays 0.
		/// </summary>
		public void SetHalfCourtSize(float _x, float _z) {
			halfCourtSize.x = _x;
			halfCourtSize.z = _z;
		}
		
		public Transform[] LimitArea { get { return limitArea; } }
		public Vector3 LimitAreaSize { get { return limitAreaSize; } }
	}
	/// <summary>
	/// Wraps an array so that per-team anchor lists can be stored as an array of arrays, which
	/// Unity's inspector serialization does not support directly.
	/// </summary>
	[System.Serializable]
	public struct AnchorList {
		public Transform[] anchor;
	}
	[System.Serializable]
	public struct CameradData {
		public Camera camera;
		public Transform rotationAnchor;
		public Transform root;
		public Vector3 movePos;
		/// <summary>
		/// Base camera position captured during initialisation, before the pull-back.
		/// </summary>
		public Vector3 defPos;
		/// <summary>
		/// Scratch position written by both limit methods.
		/// </summary>
		public Vector3 offsetPos;
		/// <summary>
		/// Recomputed view extents; y is used as the view depth along z.
		/// </summary>
		public Vector3 viewSize;
		public float fieldOfViewHalf;
	}
	#endregion
	/// <summary>
	/// Direction type returned by CheckLineOutDir.
	/// </summary>
	public enum DirType {
		LEFT,
		RIGHT,
		FRONT,
		BACK
	}
}
