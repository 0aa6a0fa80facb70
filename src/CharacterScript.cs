/*
 * Drives one player character in a team ball game: its body pose, physics movement, stamina,
 * reaction to the ball and a simple delegate-based AI, with play split into infield and outfield
 * zones. Init must run first, because it fetches the Rigidbody and collider sizes and loads the
 * status values that every later method relies on. After that, UpdateMethod and AiMove are the
 * public per-frame entry points. UpdateMethod runs timers, gravity, stamina and effects according
 * to actionState, while AiMove calls the newest delegate in aiActionMethod. Unity's
 * OnCollisionEnter and OnTriggerStay send ball contact either to ContactBall, which leads to a
 * catch, or to CharaKnockBack, which knocks the character back and freezes it; both then switch
 * actionState and the AI delegate through SetAction. Scripted moves fill movePoslist, disable the
 * colliders and let MoveTarget walk the waypoints, adding detours around other characters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//****************************************************
// Character Script
// 
// Character Script
//****************************************************
public class CharacterScript : MonoBehaviour {
	/// <summary>
	/// Base percent chance that a ball bouncing off a knocked-back character flies upward.
	/// CharaKnockBack subtracts (thrower offense − this defense) × REBOUND_UP_STATUS_ADD_PER from
	/// it. For example, offense 7 and defense 3 give 50 − 4 × 2 = 42 percent.
	/// </summary>
	protected const int		REBOUND_UP_PER = 50;
	/// <summary>
	/// Multiplier applied, then floored, to the upward percent only in the super-shot branch of
	/// CharaKnockBack. At 1.0 it leaves the value unchanged.
	/// </summary>
	protected const float	REBOUND_UP_SUPER_CORR = 1.0f;
	protected const int		REBOUND_UP_STATUS_ADD_PER = 2;

	/// <summary>
	/// Vertical velocity given to the rebounding ball when the upward roll fails. The super variant
	/// below drives the ball down much harder.
	/// </summary>
	protected const float	REBOUND_DOWN_POWER = -1.0f;
	protected const float	REBOUND_DOWN_POWER_SUPER = -10f;

	/// <summary>
	/// Range for Random.Range when the upward roll succeeds. The result becomes the ball's y
	/// velocity.
	/// </summary>
	protected const float	REBOUND_UP_POWER_MIN = 3.0f;
	protected const float	REBOUND_UP_POWER_MAX = 5.0f;

	protected const float	REBOUND_UP_POWER_MIN_SUPER = 3.0f;
	protected const float	REBOUND_UP_POWER_MAX_SUPER = 5.0f;

	/// <summary>
	/// Fraction of the previous throw vector kept as the ball's horizontal rebound speed. The super
	/// range below is smaller, so super shots deflect more weakly sideways.
	/// </summary>
	protected const float	REBOUND_REFLECT_POWER_MIN = 0.2f;
	protected const float	REBOUND_REFLECT_POWER_MAX = 0.35f;

	protected const float	REBOUND_REFLECT_POWER_MIN_SUPER = 0.1f;
	protected const float	REBOUND_REFLECT_POWER_MAX_SUPER = 0.15f;

	/// <summary>
	/// Inside this class, only the debug gizmo radius in OnDrawGizmos reads PERSONAL_SPACE_IN.
	/// </summary>
	public static readonly float PERSONAL_SPACE_IN	= 3.5f;
	public static readonly float PERSONAL_SPACE_OUT	= 4.5f;
	public static readonly float COVER_SPACE		= 2.5f;	// ボールカバー間隔

	/// <summary>
	/// Move uses this value as a speed floor and threshold. Requests at or below half of it become
	/// 0.3 with the faster regeneration, requests at or below it become 0.6, and an exhausted
	/// runner is forced down to 0.3.
	/// </summary>
	public static readonly float WALK_SPEED = 0.6f;			// 歩行速度

	/// <summary>
	/// Upper bound on the per-call speed argument for scripted moves: MoveTarget callers and
	/// AiReturnBench pass min(distance, this).
	/// </summary>
	protected static readonly float SYSTEM_MOVE_SPEED = 1f;		// 移動システムの速度

	public static readonly float NEAR_DISTANCE			= 3f;		// ボールが近接しているか判定する距離
	public static readonly float SHOOT_BORDER_POWER		= 0.5f;		// 本支局と認定される割合

	/// <summary>
	/// Lowest local height allowed while colliders are disabled. FixedUpdate clamps the body to it
	/// because no collider holds it on the ground.
	/// </summary>
	protected readonly float DEFAULT_LOCAL_HEIGHT	= 0.01f;

	/// <summary>
	/// Scratch Euler angles shared by MoveRot and LookBall. Only y is ever non-zero, so the
	/// character turns about the vertical axis only.
	/// </summary>
	protected Vector3 rot;

	/// <summary>
	/// UpdateMethod has explicit handlers only for CATCH_PREV, CATCH_SUCCESS, STEAL, AIR_CATCH,
	/// JUMP and FREEZE. Every other state just runs the run animation, and its movement comes from
	/// the current AI delegate.
	/// </summary>
	public enum ActionState											// 行動状態
	{
		STANDARD = 0,											// 通常状態
		JUMP_BALL_STANDBY,										// ジャンプボール待ち
		JUMP_BALL_JUMPER,										// ジャンプボールジャンパー
		JUMP_BALL_JUMP,											// ジャンプしてとき
		JUMP_BALL_END,											// ジャンプボールの終了処理
		CATCH_PREV,												// ボールを受取に行くとき
		CATCH_SUCCESS,											// ボールを受け取った直後
		STEAL,													// スティールしたとき
		MOVE_POS,												// 移動命令座標へ移動
		MOVE_FIELD,												// フィールドへ移動

		JUMP,													// ジャンプ
		AIR_CATCH,												// コート外からのパス受け取る行為
		FREEZE,													// ボールを受けてから動けなくなる時間（スティールでもかかる）

		GOAL_PRODUCTION,										// ゴール演出
	}

	/// <summary>
	/// Written directly in many methods and also through SetActionState. SetActionState
	/// additionally restores the body pose when leaving STEAL, JUMP or AIR_CATCH.
	/// </summary>
	protected ActionState		actionState;				// 行動状態

	public enum PositionState											// ポジション状態
	{
		IN = 0,													// インフィールド
		OUT,													// アウトフィールド
		/// <summary>
		/// Count marker, not a real position.
		/// </summary>
		MAX,
	}

	protected PositionState	positionState;					// ポジション状態
	/// <summary>
	/// Set by GoOutfield and cleared by Init and ResetHalfGame.
	/// </summary>
	protected bool			isOut;							// アウトするかどうか

	/// <summary>
	/// obj is the visible body child. Animations, knock-back tilt, layer changes, CheckObj and the
	/// capsule size measurement in Init all work on it rather than on the root.
	/// </summary>
	[SerializeField, Header("オブジェクト")]
	protected Transform			obj;							// オブジェクト
	/// <summary>
	/// Fetched in Init and null before that, which is why OnDrawGizmos checks it.
	/// </summary>
	protected Rigidbody			rigid;							// リジッドボディ
	/// <summary>
	/// SetDisableCollider toggles every entry together and records the result in isDisableCollider.
	/// </summary>
	[SerializeField, Header("コライダー")]
	protected Collider[]		collider;		
	
	protected Vector3 defPos;									// 初期化位置
	/// <summary>
	/// UpdateMethod shifts nowPos into prevPos each frame, so nowPos − prevPos is the per-frame
	/// displacement used by GetMoveVec, MoveRot and MoveAnimation. ResetPosData zeroes it after
	/// teleports.
	/// </summary>
	protected Vector3 prevPos,nowPos;							// 前フレーム位置、今フレーム位置
	protected Vector3 gameStartStandbyPos;						// ゲームスタート時の待機位置
	protected Vector3 returnBenchPos;                           // ベンチへ戻る際の待機位置

	/// <summary>
	/// Final destination of a scripted move. Its y is replaced by the ball's height when set, and
	/// AiMovePos, AiMoveField and ForceEndMovePos snap the Rigidbody onto it on completion.
	/// </summary>
	protected Vector3		movePos;							// 移動命令座標
	protected bool			isMovePos;							// 移動命令中かどうか
	/// <summary>
	/// Multiplies the remaining distance before it is clamped into [SYSTEM_SPEED_MIN,
	/// SYSTEM_SPEED_MAX] to give the speed multiplier for scripted moves.
	/// </summary>
	protected float			moveSpeedMag;						// 指定位置まで行く時の移動倍率　1なら100パーセント,0.5なら半分の速度になる
	// 戻りシステム(ジャンパーなど一時的に座標移動するキャラ向け)
	protected bool			isMoveReturn;						// 戻り命令中かどうか
	protected Vector3		moveReturnPos;						// 戻り命令座標
	/// <summary>
	/// While true, IsCanTarget reports false and MoveTarget skips pruning its detour waypoints.
	/// </summary>
	protected bool			isMoveField;						// フィールドに戻る命令中かどうか

	/// <summary>
	/// Recorded in JumpBall and passed to the ball's SetLastStandPos whenever ContactBall takes the
	/// pick-up or catch branch.
	/// </summary>
	protected Vector3 lastJumpPos;								// ジャンプボールした時の座標



	/// <summary>
	/// Shared countdown for the timed states STEAL, JUMP, AIR_CATCH, CATCH_PREV and CATCH_SUCCESS.
	/// Each state sets it on entry, and its handler leaves the state when it reaches zero.
	/// </summary>
	protected float actionInterval;								// アクション中の時間
	/// <summary>
	/// Grows by deltaTime each UpdateMethod that is not cut short by the throw pose.
	/// ResetControlInterval puts it back to zero.
	/// </summary>
	protected float controlInterval;							// コントロールしなくなったタイマー
	/// <summary>
	/// Throttles OnTriggerStay. After one check with a free ball it is set to 0.1 s, so the trigger
	/// path reacts at most about ten times a second.
	/// </summary>
	protected float triggerCheckInterval;                       // トリガー判定の間隔

	/// <summary>
	/// Set by Charge and cleared by ChargeReset. While true, MoveAnimation stops swinging the
	/// shoulders so the charge pose stays.
	/// </summary>
	protected bool isCharge;									// ため動作中かどうか
	protected bool isPassFromFriend;							// 自チームのボールを受け取りたい

	/// <summary>
	/// True while the super-jump coroutine runs. AiPass and AiAttack return at once while it is
	/// set, so the character cannot start a second throw.
	/// </summary>
	protected bool	isSuperJumpMove;							// 特殊動作(スーパーシュートのジャンプ待ち)中かどうか
	protected bool isBallCatch;									// ボールを受け取れるかどうか
	/// <summary>
	/// Recorded by CatchSuccess. A nice catch skips the backward slide in CatchSuccessAction.
	/// </summary>
	protected bool isPrevNiceCatch;								// ボールナイスキャッチ直前
	/// <summary>
	/// Copied from Ball.IsSuper at catch or knock-back. It selects the faster slide constants in
	/// CatchSuccessAction and AiFreeze.
	/// </summary>
	protected bool isSuperPrevColBall;							// 当たったボールがスーパーショットかどうか
	/// <summary>
	/// Horizontal, normalized direction of the last throw. The catch and freeze slides push the
	/// body along it.
	/// </summary>
	protected Vector3 prevColBallDir;							// 当たったボールの方向

	/// <summary>
	/// Countdown used by AiPass and AiAttack. Charging starts below the charge lead time, and the
	/// throw happens once it drops under its threshold.
	/// </summary>
	protected float throwDelayTime;								// パス、シュートインターバル
	protected float shootPower;									// シュートの力
	
	/// <summary>
	/// Mirrors the last SetDisableCollider call. FixedUpdate uses it to decide whether to clamp the
	/// body height.
	/// </summary>
	protected bool isDisableCollider;							// コリジョン判定無効状態かどうか	


	// エフェクト
	[SerializeField, Header("走るエフェクト")]
	protected ParticleSystem runEffect;							// 集中線エフェクト
	protected ParticleSystem slidingEffect;						// スライディングエフェクト
	[SerializeField, Header("汗エフェクト")]
	protected ParticleSystem sweatEffect;						// 汗エフェクト
	[SerializeField, Header("吹き飛ばしエフェクト")]
	protected ParticleSystem breakEffect;						// 吹き飛ばしエフェクト
	/// <summary>
	/// Holds at most one instance: CreateSuperCharaEffect returns early while the field is
	/// non-null.
	/// </summary>
	protected GameObject superCharaEffect;                      // スーパー状態のキャラエフェクト

	// 体のパーツ
	[SerializeField,Header("体のパーツ")]
	protected BodyParts bodyParts;

	// アニメーション
	protected float runAnimationTime;							// 走りアニメーションの時間
	/// <summary>
	/// Converts per-frame displacement into run-cycle progress. A cycle of 1.0 is one full stride
	/// of swinging limbs.
	/// </summary>
	protected float runAnimationSpeed = 20f;					// 走りアニメーションのスピード

	/// <summary>
	/// While above zero, UpdateMethod, Move and MoveAnimation all return early, so the throw pose
	/// holds. UpdateMethod counts it down and calls ResetMotion when it expires.
	/// </summary>
	protected float throwAnimationTime;							// 投げアニメーションの時間
	/// <summary>
	/// Footstep counter. A step sound plays each time runAnimationTime passes a multiple of 0.5, so
	/// there are two per cycle.
	/// </summary>
	protected int playSeRunCnt;									// 走ってる際のSE再生タイミング
	protected float runSeInterval;								// 次回走りSEを鳴らせるまでのインターバル

	/// <summary>
	/// Set once the idle limbs have eased back to a neutral cycle point, so MoveAnimation stops
	/// adjusting them.
	/// </summary>
	protected bool isChangeAnimationNeutral;					// 位置中立に戻ろうとしているか

	/// <summary>
	/// Lock on non-immediate AI changes. SetAction and SetNextAction set it to 1 s, AiMove counts
	/// it down, and a non-immediate request made before it elapses is dropped, not queued.
	/// </summary>
	protected float actionChangeInterval;						// アクションを変更できるインターバル

	/// <summary>
	/// After MoveTarget adds a detour, it waits 0.2 s on this timer before replanning again.
	/// </summary>
	protected float movePosChangeInterval;						// 指定座標までの自動回避移動でルートを変更するインターバル

	protected float aiActionTime;								// AIの行動実行時間

	protected float actionLagTime;								// アクション開始までのタイムラグをランダムで生成するとき

	public delegate void AiActionMethod();
	/// <summary>
	/// AiMove runs only the last entry. SetAction replaces the whole list with one action,
	/// SetNextAction appends, and CheckAiAction looks at index 0 by default.
	/// </summary>
	protected List<AiActionMethod> aiActionMethod = new List<AiActionMethod>();		// アクションメソッドリスト

	/// <summary>
	/// Cleared whenever an action is set. FirstActionCall returns true exactly once afterwards, so
	/// each AI method can do its setup on the first frame.
	/// </summary>
	protected bool isInitAiAction;								// AIの行動メソッドが初期化されているか
	protected bool isCallAiAction;								// 急にアクションを変更される対策のフラグ

	/// <summary>
	/// Shared hit buffer for the sphere and ray casts below. Each cast overwrites it.
	/// </summary>
	protected RaycastHit raycastHit;							// 当たり判定

	/// <summary>
	/// Set by CheckCharacterFront when its cast hits a Character. CheckChangeTargetPos reads it
	/// right after that call to decide which way to turn.
	/// </summary>
	protected CharacterScript frontCharacter;					// 正面にいるキャラ
	protected CharacterScript targetCharacter;					// 目標向かっているキャラ
	protected GameObject frontObj;								// 正面にいるオブジェクト

	protected Vector3 movePlayPos;								// 動画再生に合わせて移動する座標
	protected float movePlayPosUpdateTime;						// 動画再生に合わせて移動する座標の更新時間

	// 各種チェック時間 //
	protected float passCheckTime;								// 味方パズチェック時間

	protected float shootCheckTime;								// シュートチェックインターバル
	protected float reboundCheckTime;							// はじきチェックインターバル

	/// <summary>
	/// While above zero, MoveTarget skips replanning detours. AiMove decrements it each frame that
	/// runs an action.
	/// </summary>
	protected float ignoreObstacleTime;							// 障害物無視時間

	protected float joyJumpInterval;							// 喜びジャンプのインターバル

	// パラメータ
	protected int teamNo;										// チームの識別番号
	/// <summary>
	/// Computed in Init as the other of teams 0 and 1. Any team number other than 0 gives opponent
	/// 0.
	/// </summary>
	protected int opponentTeamNo;								// 敵チームの識別番号
	protected int charaNo;										// 何番目のキャラか
	protected string name;										// 名前
	protected int uniformNumber;								// ユニフォーム番号
	/// <summary>
	/// Multiplied in place by moveSpeedParamCorr in SettingCharaParameter, which Init calls once.
	/// </summary>
	protected float moveSpeed = 350f;							// 移動速度
	/// <summary>
	/// Cap on Rigidbody speed inside Move, scaled by the call's speed multiplier. In practice this
	/// cap, not moveSpeed, sets the top speed.
	/// </summary>
	protected float moveSpeedMax = 0.2f;						// 移動上限値
	protected float throwPower;									// パス、シュートの力
	protected float kickPower;									// キックの力
	protected float moveSpeedParamCorr = 1f;					// パラメータによる移動速度補正
	/// <summary>
	/// Drain rate while running. It is also the base of every regeneration rate, and
	/// SettingCharaParameter adds speed × 0.1 to it.
	/// </summary>
	protected float staminaDecreaseSpeed = 1.5f;				// スタミナ減少速度
	protected float cursorRotSpeed = 0.5f;						// カーソルの角度変更速度

	protected float staminaValue;								// スタミナの値
	protected float staminaValueMax;                            // スタミナの値の最大
	/// <summary>
	/// Regeneration factors: index 0 while walking, 1 while moving slowly, 2 when idle in
	/// UpdateMethod. With a rate of 1.9, idle recovery is 1.9 × 0.75 ≈ 1.43 per second.
	/// </summary>
	protected float[] STAMINA_RECOVRY_MAG = new float[]{ 0.25f, 0.5f, 0.75f };	// 移動速度別のスタミナ回復速度
	/// <summary>
	/// Move sets this to 0.1 s each call. UpdateMethod's idle regeneration waits until it has
	/// counted down, so idle recovery only starts 0.1 s after the last Move.
	/// </summary>
	protected float staminaRecoveryTime;						// ボールを受けるなどで短期的にスタミナを0にしない判定

	protected int formationNo;                                  // 自チームで指定されたフォーメーション番号
	protected Transform formationAnchor;                        // フォーメーションアンカー

	protected Vector3 formationPos;                             // フォーメーションの座標

	protected GameDataParams.PositionType positionType;			// ポジションタイプ(GK,DF,MF,FW)

	protected CapsuleCollider charaCollider;                    // キャラクターの本体にあるカプセルコライダー
	/// <summary>
	/// Capsule diameter in world scale. It is the distance unit for waypoint pruning, avoidance
	/// thresholds, bench arrival and sphere-cast radii.
	/// </summary>
	protected float charaBodySize;                              // キャラクターの体の大きさ
	protected float charaHeight;                                // キャラクターの高さ

    /// <summary>
    /// Both headbands take the body renderer's material in SettingCharaParameter. They are hidden
    /// by GoOutfield and shown again by ResetHalfGame.
    /// </summary>
    [SerializeField, Header("鉢巻(男)")]
    protected GameObject headbandBoy;							// 勉強のユニフォーム番号が見えんように鉢巻つける(男)
	[SerializeField, Header("鉢巻(女)")]
	protected GameObject headbandGirl;							// 勉強のユニフォーム番号が見えんように鉢巻つける(女)

	/// <summary>
	/// Reparented to the field's object anchor in Init so it does not inherit the character's
	/// rotation or tilt. UpdateShadowPos repositions it every frame.
	/// </summary>
	[SerializeField, Header("影")]
	protected tk2dSpriteController shadow;						// 影オブジェクト(とりあえず見た目はスプライト3D)

	protected StatusType charaParam;							// ステータスパラメータ
	/// <summary>
	/// 0.75 + offense × 0.025, so offense 10 gives 1.0 and offense 0 gives 0.75.
	/// </summary>
	protected float kickPowerCorr;								// キックの力方向と座標のによる補正

	protected float throwInTime;								// ボールスローインインターバル
	protected bool isBallThrow;									// ボールを投げたかどうか
	protected bool isAutoThrow;									// 自動方向で投げるかどうか
	protected float cornerKickDelayTime;						// コーナーキックディレイタイム
	protected float cornerKickTime;								// コーナーキック時間
	protected float goalKickDelayTime;							// コーナーキックディレイタイム
	protected float goalKickTime;								// コーナーキック時間

	// スティール系
	protected bool isDiving;									// スティール中
	
	// ボールキック中
	protected bool isBallKick;									// ボールキック中かどうか

	// カーソル回転速度
	protected float cursorRotTime;								// カーソル回転間隔


	// AI思考
	protected System.Action setPlayMethod;						// 動画再生時に座標設定するメソッド
	/// <summary>
	/// AiPass starts the charge pose when throwDelayTime drops below this. AiAttack uses the longer
	/// value on the next line.
	/// </summary>
	protected const float AI_PASS_CHARGE_TIME		= 0.25f;	// パス動作開始間隔
	protected const float AI_ATTACK_CHARGE_TIME		= 0.5f;		// シュート動作開始間隔

    /// <summary>
    /// Accumulator for RunTargetCertainTime. It resets to zero when a run period ends.
    /// </summary>
    protected float runTime;									// ボールに向かって走っていく時間
	/// <summary>
	/// Ball position plus one frame of the ball's motion, a small lead for facing and chasing.
	/// AiMove refreshes it, as does LookBall when asked.
	/// </summary>
	protected Vector3 lookBallPos;								// 見てるボールの座標
	/// <summary>
	/// While the ball is not free, AiMove refreshes lookBallPos only when this CPU-supplied
	/// interval has run out. With a free ball it refreshes every frame.
	/// </summary>
	protected float ballSearchInterval;							// ボールの位置を確認するインターバル

	protected string AiState;									// AIのステータス

	protected int[] StealEffectNo
	 = new int[] { 0,0,0,1,2,3,0,2,2,0,2,0,0,0,0,0 };			// チームNo毎のスティールエフェクトマテリアル番号

	// AIシュート選出用
	protected float gameStartInterval;							// AIが行動を決めるインターバル
	protected Vector3 shootVec;									// シュート方向
	protected Vector3 shootTarget;								// シュートしたい座標
	protected bool isAiSuperJump;								// AIがスーパージャンプするかどうか

	/// <summary>
	/// Freeze duration, also used as the slide-speed factor in AiFreeze. CharaKnockBack sets 3.5 s
	/// for a super shot and 2.5 s otherwise; ChangeFreezeState passes its own time.
	/// </summary>
	protected
	float freezeTime;											// ボールを受けたあとの固まっている時間

	protected float penaltyAreaStayTime;						// ペナルティエリア滞在時間
	protected float stealGiveUpTime;							// スティールをあきらめる時間
	protected float staminaRecoveryActionTime;					// スタミナ回復行動の時間
	protected bool isStaminaRecoveryAction;						// スタミナ回復行動中かどうか
	protected bool isFinishPutPressure;							// プレッシャーをかけ終わったかどうか

	public enum GoalProtect {
		WAIT = 0,
		STEAL_BALL,
	}
	public GoalProtect goalProtect;

	protected float PRESSURE_DISTANCE				= 4f;		// プレッシャーをかける距離

	/// <summary>
	/// Impulse for the jump-ball leap. Init also reuses it as the Rigidbody's maxAngularVelocity.
	/// </summary>
	protected float JUMP_POWER				= 490f;		// ジャンプシュートの力
	protected float JUMP_MOVE_CORR_POWER	= 10f;		// ジャンプ中に座標が変更されないように強制的に移動する力
	protected float JUMP_POWER_SHOOT		= 350f;		// シュートジャンプの力
	protected float JUMP_TIME_SHOOT		= 0.3f;		// ジャンプシュート時間
	protected float SLIDING_DISTANCE		= 200f;		// スティール移動距離
	/// <summary>
	/// AddGravity applies this × deltaTime as a downward impulse per call. UpdateMethod calls it
	/// each frame, and AiMovePos, AiMoveField and AiJumpBallEndMovePos add their own call.
	/// </summary>
	protected float ADD_GRAVITY			= 400f;		// 追加重力加速度
	
	/// <summary>
	/// Clamp for the scripted-move multiplier: distance × moveSpeedMag is limited to [1.5, 3].
	/// Distance 4 at mag 0.5 gives 2; distance 0.5 gives 0.25, raised to 1.5.
	/// </summary>
	protected float SYSTEM_SPEED_MIN		= 1.5f;		// システムによる移動の場合の最低速度
	protected float SYSTEM_SPEED_MAX		= 3f;		// システムによる移動の場合の最高速度
	/// <summary>
	/// Replaced in Init for non-player teams by the CPU's run speed.
	/// </summary>
	protected float RUN_SPEED				= 1.00f;	// 通常移動速度
	protected float SLIDING_INTERVAL		= 1.2f;		// スティール時間
	protected float JUMP_SHOOT_INTERVAL	= 0.2f;		// ジャンプしてポーズ取るまで間隔
	protected float JUMP_FREEZE_TIME		= 0.2f;		// ジャンプ着地後硬直時間
	protected float JUMP_SHOOT_FREEZE_TIME	= 0.2f;		// シュートジャンプ硬直時間
	protected float STEAL_RIGOR_TIME		= 0.2f;		// スティール硬直時間
	protected float CATCH_PREV_TIME		= 0.8f;		// ボール受け取りPREV開始から受話実行までの時間
	protected float CATCH_RIGOR_TIME		= 1f;		// ボールを受取た後の硬直時間
	protected float CATCH_NICE_RIGOR_TIME	= 0.3f;		// ボールをナイスキャッチした後の硬直時間
	/// <summary>
	/// Scaled each frame by the remaining actionInterval, so the post-catch slide decays linearly
	/// from 2 (or 5 for a super shot) times the rigor time down to zero.
	/// </summary>
	protected float CATCH_BACK_SPEED		= 2f;		// ボール受け取った後の後退速度
	protected float CATCH_BACK_SPEED_SUPER	= 5f;		// ボール受け取った後の後退速度(スーパーショット)
	protected float HIT_BACK_SPEED			= 1f;		// ボールが当たった時の後退速度
	protected float HIT_BACK_SPEED_SUPER	= 2f;		// ボールが当たった時の後退速度(スーパーショット)
	/// <summary>
	/// Timeout after which AirCatchAction forces the freeze state.
	/// </summary>
	protected float AUTO_CHANGE_STATE		= 3f;		// 最長数秒たったら次の状態に変更する

	/// <summary>
	/// Waypoint stack. Index 0 is the final destination, and the last entry is the point MoveTarget
	/// currently heads for; detours are pushed on the end and popped on arrival.
	/// </summary>
	protected System.Collections.Generic.List<Vector3> movePoslist = new System.Collections.Generic.List<Vector3>(); // 移動ポイント

	// 移動による回避システム用
	protected Vector3[] calcVec = new Vector3[2];
	/// <summary>
	/// Arrival radius of 0.1 used by MoveTarget callers, RunTowardTarget, AiStandby and
	/// CheckKickoffPosition.
	/// </summary>
	protected float STOP_CHECK_DISTANCE		= 0.100f;	// ボールと止まるときの判定距離
	protected float STOP_NEAR_DISTANCE			= 1.000f;	// ボールと止まるときの少し近づくときの判定距離
	/// <summary>
	/// Small turn in degrees for detouring around a distant character. Close characters get a 90°
	/// turn instead.
	/// </summary>
	protected float AVOID_ROT					= 15.000f;	// 前方にキャラがいたときどのくらい移動方向を回転させるか

	/**
	* IsInfield
	* @desc	= インフィールドにいるかどうか
	*/
	public bool IsInfield {
		get { return positionState == PositionState.IN; }
	}

	/**
	* IsOutfield
	* @desc	= アウトフィールドにいるかどうか
	*/
	public bool IsOutfield {
		get { return positionState == PositionState.OUT; }
	}

	/**
	* IsOut
	* @desc	= アウトしたかどうか
	*/
	public bool IsOut {
		get { return isOut; }
		set { isOut = value; }
	}

	public bool IsMovePos {
		get { return isMovePos; }
	}

	public bool IsMoveReturn {
		get { return isMoveReturn; }
	}

	public bool IsCharge {
		get { return isCharge; }
		set { isCharge = value; }
	}

	public bool IsPassFromFriend {
		get { return isPassFromFriend; }
		set { isPassFromFriend = value; }
	}

	public bool IsBallCatch {
		get { return isBallCatch; }
		set { isBallCatch = value; }
	}

	/**
	* IsCanTarget
	* @desc	= 投げる対象にできるかどうか
	*/
	public bool IsCanTarget {
		// A character that is walking to a field position, or is in any of the three jump-ball
		// phases after standby, is not offered as a throw target.
		get {
			if( isMoveField || CheckActionState( ActionState.JUMP_BALL_JUMPER )
			 || CheckActionState( ActionState.JUMP_BALL_JUMP ) || CheckActionState( ActionState.JUMP_BALL_END ) ){
				return false;
			}
			return true;
		}
	}

	public float IgnoreObstacleTime {
		get { return ignoreObstacleTime; }
		set { ignoreObstacleTime = value; }
	}

	public int TeamNo {
		get { return teamNo; }
		set { teamNo = value; }
	}

	public int CharaNo {
		get { return charaNo; }
		set { charaNo = value; }
	}

	public int FormationNo {
		get { return formationNo; }
		set { formationNo = value; }
	}

	//*********************************************
	/**
	* @name = Init
	* @desc = 初期化
	* @param = _teamNo チーム番号, _charaNo キャラ番号, _formationNo フォーメーション番号,
	*			_formationAnchor フォーメーションアンカー, _positionType ポジション状態
	*/
	//*********************************************
	public void Init( int _teamNo, int _charaNo, int _formationNo, Transform _formationAnchor, PositionState _positionType ){
		// Everything else in the class assumes rigid and the collider measurements exist, so Init
		// has to be the first call.
		rigid = GetComponent<Rigidbody>();
		rigid.maxAngularVelocity = JUMP_POWER;
		charaCollider = obj.GetComponent<CapsuleCollider>();
		// Diameter = radius × scale × 2; for example, radius 0.25 at scale 2 gives 1.0.
		charaBodySize = charaCollider.radius * obj.localScale.x * 2f;
		charaHeight = charaCollider.height * obj.localScale.y;
		// Appends team and character numbers to the object name, for example "Chara" becomes
		// "Chara0_3". A second Init would append again.
		this.gameObject.name = this.gameObject.name + _teamNo + "_" + _charaNo;
		teamNo = _teamNo;
		// Only teams 0 and 1 map to each other.
		opponentTeamNo = teamNo == 0 ? 1 : 0;
		charaNo = _charaNo;
		runAnimationTime = 0;
		playSeRunCnt = 0;
		formationNo = _formationNo;
		formationAnchor = _formationAnchor;
		positionState = _positionType;
		IsOut = false;

		// CPUは難易度による走る速度
		if( ! MCM.IsPlayer( teamNo ) ){
			// Only CPU teams take their run speed from the difficulty settings; player teams keep
			// the default 1.0.
			RUN_SPEED = CpuAi.GetRunSpeed( teamNo );
		}

		// Copies the anchor's local position onto this local position, which lines up only when
		// both share the same parent space.
		this.transform.localPosition = formationAnchor.localPosition;
		// Seeding prevPos with the same point makes the first frame's move vector zero, so no run
		// animation or turn fires on spawn.
		defPos = nowPos = prevPos = this.transform.position;
		this.transform.rotation = formationAnchor.rotation;
		SettingLayer( "Character" );
		// Must follow the teamNo and charaNo assignments above, because the status and look
		// lookups are keyed by them.
		SettingCharaParameter();
		// Detaches the shadow from the character hierarchy so knock-back tilt and turning do not
		// rotate it.
		shadow.transform.SetParent( FM.GetObjAnchor() );
	}

	//*********************************************
	/**
	* @name = SettingCharaParameter
	* @desc = ステータスと見た目を設定
	* @param = None
	*/
	//*********************************************
	protected void SettingCharaParameter(){
		// Status, name and number are all read with MainGameMode.NONE.
		charaParam = SchoolData.GetCommonCharaStatus( teamNo, charaNo, GameSaveData.MainGameMode.NONE );
		name = SchoolData.GetCommonCharacterName( teamNo, charaNo, GameSaveData.MainGameMode.NONE );
		uniformNumber = SchoolData.GetCommonCharacterUniformNumber( teamNo, charaNo, GameSaveData.MainGameMode.NONE );

		UniformListManager uniformList = SingletonCustom<UniformListManager>.Instance;
		int uniformNo = SchoolData.GetCommonUniformNo( teamNo, GameSaveData.MainGameMode.NONE );
		bool isFemale = SchoolData.GetCommonGenderType( teamNo, GameSaveData.MainGameMode.NONE ) == SchoolData.GenderType.FEMALE;
		// A no-hair uniform paints every part, head included, with the uniform material and keeps
		// the female variant. Otherwise the head uses hair and face materials and the body uses
		// the male variant.
		bool isNoneHair = uniformList.CheckNoneHair( uniformNo );

		// マテリアル設定
		for( int i = 0; i < bodyParts.rendererList.Length; i ++ ){
			// Renderer 0 is the head, which has two material slots: slot 0 is the face or base and
			// slot 1 is the hair. All other renderers get a single material.
			if( i == 0 ){
				// 頭
				Material[] materials = new Material[2];
				if( isNoneHair ){
					materials[1] = uniformList.GetMaterial( uniformNo, isFemale );
					materials[0] = uniformList.GetMaterial( uniformNo, isFemale );
				}
				else {
					materials[1] = uniformList.GetHairMaterial( teamNo );
					materials[0] = isFemale ? uniformList.GetGirlFaceMaterial() : uniformList.GetMaterial( uniformNo, false );
				}
				bodyParts.rendererList[i].materials = materials;
			}
			else if( isNoneHair ){
				bodyParts.rendererList[i].material = uniformList.GetMaterial( uniformNo, isFemale );
			}
			else {
				bodyParts.rendererList[i].material = uniformList.GetMaterial( uniformNo, false );
			}
		}

		// 女子の顔
		if( ! isNoneHair && isFemale ){
			// The girl face mesh goes on filterList[0], the head, and only when hair is shown.
			bodyParts.filterList[0].mesh = uniformList.GetGirlFaceMesh();
		}

		// 鉢巻は体と同じマテリアル
		headbandBoy.GetComponent<MeshRenderer>().sharedMaterial = bodyParts.rendererList[1].material;
		// Both headbands share the body renderer's material read through .material, so they match
		// the uniform just assigned.
		headbandGirl.GetComponent<MeshRenderer>().sharedMaterial = bodyParts.rendererList[1].material;

		// Stamina ranges from 5 to 10 with the stat: stamina 6 gives 5 + 5 × 0.6 = 8.
		staminaValue = staminaValueMax = 5 + 5 * ( charaParam.stamina / 10f );
		// Speed 4 gives a correction of 1.2, so moveSpeed becomes 420, moveSpeedMax 0.24 and the
		// drain rate 1.5 + 0.4 = 1.9.
		moveSpeedParamCorr = 1f + charaParam.speed * 0.05f;
		staminaDecreaseSpeed += charaParam.speed * 0.1f;
		moveSpeed *= moveSpeedParamCorr;
		moveSpeedMax *= moveSpeedParamCorr;
		kickPowerCorr = 0.75f + charaParam.offense * 0.025f;
		Debug.Log( "チーム" + teamNo + " : No," + charaNo + System.Environment.NewLine
			+ "オフェンス = " + charaParam.offense + System.Environment.NewLine
			+ "ディフェンス = " + charaParam.defense + System.Environment.NewLine
			+ "スピード = " + charaParam.speed + System.Environment.NewLine
			+ "スタミナ = " + charaParam.stamina + System.Environment.NewLine
			+ "moveSpeed = " + moveSpeed + System.Environment.NewLine
			+ "moveSpeedMax = " + moveSpeedMax + System.Environment.NewLine );
	}

	//*********************************************
	/**
	* @name = ResetHalfGame
	* @desc = 後半戦用にポジションをリセット
	* @param = None
	*/
	//*********************************************
	public void ResetHalfGame(){
		// Character numbers 0–5 start the second half infield with matching formation slots.
		// Higher numbers go to the outfield, so charaNo 7 takes outfield slot 1.
		if( charaNo < 6 ){
			formationNo = charaNo;
			formationAnchor = FM.GetFormationAnchor( teamNo, formationNo );
			positionState = PositionState.IN;
		}
		else {
			// The final 2 passed to the outfield anchor lookup is kept as written.
			formationNo = charaNo - 6;
			formationAnchor = FM.GetOutfieldFormationAnchor( teamNo, formationNo, 2 );
			positionState = PositionState.OUT;
		}
		IsOut = false;
		SetHeadhandActive( true );
	}

	/**
	* ResetPosData
	* @desc	= 前フレーム位置、今フレーム位置をリセット
	*/
	public void ResetPosData(){
		// Call after teleporting so the next frame does not read a large jump as movement.
		nowPos = prevPos = this.transform.position;
	}

	/**
	* ResetControlInterval
	* @desc	= コントロールしなくなったタイマーをリセット
	*/
	public void ResetControlInterval(){
		controlInterval = 0;
	}
	
	//*********************************************
	/**
	* @name = UnityMethod
	* @desc = ゲーム内のUpdate
	* @param = None
	*/
	//*********************************************
	private void FixedUpdate(){
		// Only with colliders off does the body need this floor; otherwise the ground collision
		// does the job.
		if( isDisableCollider ){
			// ジャンプ後着地時位置がずれることがある
            // ので補正
			if( base.transform.localPosition.y < DEFAULT_LOCAL_HEIGHT ){
				Vector3 velo = rigid.velocity;
				velo.y = 0f;
				rigid.velocity = velo;
				base.transform.SetLocalPositionY( DEFAULT_LOCAL_HEIGHT );
			}
		}
	}
	//*********************************************
	/**
	* @name = UpdateMethod
	* @desc = ゲーム内のUpdate
	* @param = None
	*/
	//*********************************************
	public void UpdateMethod() {
		// Counted down before any early return so the trigger throttle keeps running during the
		// throw pose.
		triggerCheckInterval -= Time.deltaTime;
        UpdateDebugActionState();

        // 影更新
        UpdateShadowPos();

		// nowPos − prevPos becomes this frame's displacement for animation, rotation and
		// GetMoveVec.
		prevPos = nowPos;

		nowPos = this.transform.position;

		// Velocity with squared magnitude of 300 or more (about 17.3 units/s) is zeroed outright
		// as a runaway guard.
		if( rigid.velocity.sqrMagnitude >= 300 ) rigid.velocity *= 0;

		// 投げた後
		if( throwAnimationTime > 0 ) {
			// During the throw pose only this countdown runs. When it expires, ResetMotion
			// restores the neutral pose.
			throwAnimationTime -= Time.deltaTime;
			if( throwAnimationTime <= 0 ){
				ResetMotion();
			}
			// This return skips the state handlers, gravity, stamina, effects and the control
			// timer for every frame of the throw pose.
			return;
		}

		// 行動状態により処理変更 //
		switch( actionState ){
			// Each handler below counts down actionInterval or freezeTime and returns the
			// character to STANDARD or FREEZE when it runs out.
			case ActionState.CATCH_PREV:	// ボールを受けに行くとき
				CatchPrevAction();
				break;
			case ActionState.CATCH_SUCCESS:	// ボールを受けた直後
				CatchSuccessAction();
				break;
			case ActionState.STEAL:			// スティールできないか
				StealAction();
				break;
			case ActionState.AIR_CATCH:		// 宙に浮いているボールを受け取る行為
				AirCatchAction();
				break;
			case ActionState.JUMP:			// ジャンプ中
				JumpAction();
				break;
			case ActionState.FREEZE:		// ボールを受けてから固まる時間
				AiFreeze();
				break;
			default:		// 通常動作
				MoveAnimation();	// 走りアニメーション
				break;
		}

		// Extra gravity every frame on top of Unity's own, to keep the heavy, low-bounce feel.
		AddGravity();

		// スタミナ回復
		if( staminaRecoveryTime <= 0 ){
			// Idle regeneration at factor 0.75, capped at the maximum. Move pushes it back through
			// staminaRecoveryTime whenever the character moves.
			staminaValue = Mathf.Min( staminaValue + staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[2] * Time.deltaTime, staminaValueMax );
		} else {
			staminaRecoveryTime -= Time.deltaTime;
		}
		
		// エフェクト
		var main = runEffect.main;
		// The run effect loops only while this character holds the ball and moves at least 0.01
		// per frame. The code only starts it; clearing loop lets the current burst run out.
		main.loop = MCM.CheckHaveBall( this ) && GetMoveVec().magnitude >= 0.01f;
		if( main.loop == true && ! runEffect.isPlaying ){
			runEffect.Play();
		}
		
		controlInterval += Time.deltaTime;
		runSeInterval -= Time.deltaTime;
	}

	/**
	* @name = UpdateShadowPos
	* @desc = 影を場内座標を同じにして再配置
	* @param = None
	* @return = Non
	*/
	public void UpdateShadowPos(){
		// Places the shadow under the body's mid-height point projected onto the anchor's height.
		// Because it uses obj.up, a tilted body shifts its shadow.
		Vector3 bodyPos = obj.position;
		bodyPos += obj.up * charaHeight * 0.5f;
		shadow.transform.SetPosition( bodyPos.x, FM.GetObjAnchor().position.y, bodyPos.z );
	}

	/**
	* @name = AddGravity
	* @desc = 重力を追加
	* @param = 
	* @return = 
	*/
	public void AddGravity( float _mag = 1 ){
		// An impulse scaled by deltaTime works like a continuous force of ADD_GRAVITY × _mag.
		rigid.AddForce( 0,-ADD_GRAVITY * _mag * Time.deltaTime, 0, ForceMode.Impulse );
	}

	/**
	* @name = RigidStop
	* @desc = Rigidbodyの動きを止める
	* @param = None
	*/
	public void RigidStop(){
		rigid.isKinematic = true;
	}
	
	/**
	* @name = Move
	* @desc = 移動処理
	* @param = _moveVec	移動ベクトル,_moveSpeed	移動速度,_speedMag 移動速度倍率
	*/
	public void Move( Vector3 _moveDir, float _moveSpeed, float _speedMag = 1f, bool _moveRot = true ) {
		// Airborne means local height at least 15% of character height, for example 0.3 for height
		// 2. An airborne character over the court ignores steering; outside the court it still
		// steers at 10% force.
		if( CheckAir() && FM.CheckInCourt( GetPos(),GetCharaBodySize() ) ) return;
		// No steering while the throw pose holds.
		if( throwAnimationTime > 0 ) return;

		Vector3 moveDir = _moveDir;
		moveDir.y = 0;

		// スピードに合わせて、スタミナ回復
		if( _moveSpeed <= WALK_SPEED * 0.5f ){
			// Very slow requests are raised to 0.3 and regenerate at factor 0.5; a request of 0.1
			// becomes 0.3.
			_moveSpeed = WALK_SPEED * 0.5f;
			if( staminaValue <= staminaValueMax ){
				staminaValue += staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[1] * Time.deltaTime;
			}
			else {
				staminaValue = staminaValueMax;
			}
		}
		else if( _moveSpeed <= WALK_SPEED ){
			// Walking requests become exactly 0.6 and regenerate at factor 0.25.
			_moveSpeed = WALK_SPEED;
			if( staminaValue <= staminaValueMax ){
				staminaValue += staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[0] * Time.deltaTime;
			}
			else {
				staminaValue = staminaValueMax;
			}
		}
		else if( ( MCM.CheckControlChara( this ) || (!MCM.IsPlayer( teamNo ) && MCM.CheckHaveBall( this )) ) && CAC.MGM.CheckInPlayOrEndWait() ){
			// プレイヤーがコントロールしているとき or AIがキャラを操作してるかつボール持ちのとき
			if( staminaValue > 0 ){
				// Only a player-controlled character, or a CPU character holding the ball, drains
				// stamina while running, and only while CAC.MGM.CheckInPlayOrEndWait() is true;
				// the value stops at 0.
				staminaValue -= staminaDecreaseSpeed * Time.deltaTime;
				if( staminaValue < 0 ) staminaValue = 0;
			}
		}
		else {
			// Any other running character, such as AI without the ball or anyone outside live
			// play, has stamina refilled to the maximum at once.
			staminaValue = staminaValueMax;
		}

		// 疲れ判定
		var main = sweatEffect.main;
		// An exhausted runner shows sweat and is forced down to 0.3 speed. Walking with zero
		// stamina shows no sweat.
		if( staminaValue <= 0 && _moveSpeed >= WALK_SPEED ){
			main.loop = true;

			if( main.loop == true && ! sweatEffect.isPlaying ){
				sweatEffect.Play();
			}

			_moveSpeed = WALK_SPEED * 0.5f;
		}
		else {
			main.loop = false;
		}


		// Holds off UpdateMethod's idle regeneration for 0.1 s after each Move.
		staminaRecoveryTime = 0.1f;

		// The force is oversized on purpose: 420 × 1 × 1 is far above the cap applied two lines
		// below, so the cap sets the actual speed and the force only settles the direction.
		moveDir *= moveSpeed * _moveSpeed * _speedMag;

		if( CheckAir() ){
			moveDir *= 0.1f;
		}

		// The extra Vector3.down keeps the body pressed to the ground while steering.
		rigid.AddForce( moveDir + Vector3.down, ForceMode.VelocityChange );

		// Clamps total velocity, vertical included, to moveSpeedMax × _speedMag, for example 0.24
		// × 1.5 = 0.36.
		if( rigid.velocity.magnitude > moveSpeedMax * _speedMag ){
			rigid.velocity = rigid.velocity.normalized * moveSpeedMax  * _speedMag;
		}

		if( _moveRot ) MoveRot( _moveDir );
		MoveAnimation();
	}
	
	/**
	* MoveRot
	* @desc = 移動方向に回転する
	* @param = _moveDir	移動ベクトル
	*/
	protected void MoveRot( Vector3 _moveDir, bool _immediate = false, bool _isCanStop = false ){
		// Facing is locked during STEAL.
		if( actionState == ActionState.STEAL ) return;

		// 回転ベクトルに最低限の長さがある場合
		if( (_isCanStop || CalcManager.Length( nowPos, prevPos ) > 0.01f) ){
			// Turns only when the body actually moved more than 0.01 last frame, which stops
			// jitter when pushing against something; _isCanStop bypasses this for turns while
			// standing.
			calcVec[0] = _moveDir;

			rot.x = 0;
			rot.y = CalcManager.Rot( calcVec[0], CalcManager.AXIS.Y );
			rot.z = 0;


			if( _immediate ){
				rigid.MoveRotation( Quaternion.Euler( rot ) );

			}
			else {
				// A Lerp factor of 20 × deltaTime, about 0.33 per frame at 60 fps, gives a quick
				// but smooth turn.
				rigid.MoveRotation(
				Quaternion.Lerp( this.transform.rotation,
				Quaternion.Euler( rot ), 20.0f * Time.deltaTime )
			);
			}


		}
	}

	//*********************************************
	/**
	* ResetMotion
	* @desc	= アニメーションの姿勢を初期状態に戻す
	* @param none
	*/
	//*********************************************
	protected void ResetMotion() {
		// アニメーション戻す
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles( 0, 0, 0 );
		// 0.549 is the hip's rest height; the arms at 270° hang straight down.
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition( 0f , 0.549f,0 );
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( 0, 0, 0 );
		// Both arms drop to the side.
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( 270, 0, 0 ); // 下ろす
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 270, 0, 0 ); // 下ろす
	}


	//*********************************************
	/**
	* @name = MoveAnimation
	* @desc = 移動用のアニメーション
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	protected void MoveAnimation() {
		// The throw pose takes priority over limb swinging.
		if( throwAnimationTime > 0 ) return;

		// 移動系アニメーション
		if( actionState != ActionState.CATCH_PREV && isCharge == false ){
			// Limbs swing ±30° on a sine of the cycle, with left and right in opposite phase. The
			// shoulders are left alone while catching or charging so those poses hold.
			TransformExtension.SetLocalEulerAnglesX( bodyParts.Parts( BodyPartsList.SHOULDER_L ), Mathf.Sin( runAnimationTime * Mathf.PI * 2 ) * 30 );
			TransformExtension.SetLocalEulerAnglesX( bodyParts.Parts( BodyPartsList.SHOULDER_R ), Mathf.Sin( runAnimationTime * Mathf.PI * 2 ) * -30 );
		}
		
		TransformExtension.SetLocalEulerAnglesX( bodyParts.Parts( BodyPartsList.LEG_L ), Mathf.Sin( runAnimationTime * Mathf.PI * 2 ) * 30 );
		TransformExtension.SetLocalEulerAnglesX( bodyParts.Parts( BodyPartsList.LEG_R ), Mathf.Sin( runAnimationTime * Mathf.PI * 2 ) * -30 );

		// 移動量があるとき
		if( CalcManager.Length( nowPos,prevPos ) > 0.01f ){
			// Progress scales with distance covered: moving 0.05 in a frame of 0.016 s adds 0.05 ×
			// 20 × 0.016 = 0.016.
			runAnimationTime += CalcManager.Length( nowPos, prevPos ) * runAnimationSpeed * Time.deltaTime;

			// With the counter starting at 0, the first footstep plays at once, then one more at
			// 0.5. The wrap below sets the counter to 1, so later cycles sound at 0.5 and the wrap
			// point.
			if( runAnimationTime >= playSeRunCnt * 0.5f){
				playSeRunCnt ++;
				PlaySeRun();
			}
			// Wrapping at 1.0 keeps the sine continuous, because sin(2π) equals sin(0).
			if( runAnimationTime >= 1f ){
				runAnimationTime = 0;
				playSeRunCnt = 1;
			}

			// 後始末
			isChangeAnimationNeutral = false;
		}else {
			// アニメーション位置を戻すようにする
			if( isChangeAnimationNeutral == false ){
				// 0付近
				if( runAnimationTime <= 0.25f ){
					// When idle, the cycle eases at one unit per second to the nearest of 0, 0.5
					// or 1, where the sine is zero and the legs are together; 0.75 moves back down
					// to 0.5.
					runAnimationTime -= 1f * Time.deltaTime;
					if( runAnimationTime <= 0f ){
						runAnimationTime = 0;
						isChangeAnimationNeutral = true;
					}
				}
				// 0.5付近
				else if( runAnimationTime <= 0.5f ){
					runAnimationTime += 1f * Time.deltaTime;
					if( runAnimationTime >= 0.5f ){
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				}
				// 0.75付近
				else if( runAnimationTime <= 0.75f ){
					runAnimationTime -= 1f * Time.deltaTime;
					if( runAnimationTime <= 0.5f ){
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				}
				// 1付近
				else {
					runAnimationTime += 1f * Time.deltaTime;
					if( runAnimationTime >= 1f ){
						runAnimationTime = 1;
						isChangeAnimationNeutral = true;
					}
				}
			}
		}
	}

	//*********************************************
	/**
	* @name = StealAction
	* @desc = スティールアクション後の硬直処理
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void StealAction() {
		// The legs keep animating through the recovery so the body does not freeze mid-stride.
		actionInterval -= Time.deltaTime;

		// 走りアニメーション
		MoveAnimation();

		// When the recovery ends, ResetObjPosition undoes the lunge pose and restores the normal
		// rotation constraints.
		if( actionInterval <= 0 ){
			ResetObjPosition();
			actionState = ActionState.STANDARD;
		}

	}

	//*********************************************
	/**
	* @name = Steal
	* @desc = スティール
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void Steal() {
		// Steal starts only from STANDARD, so it cannot interrupt catches, freezes or scripted
		// moves.
		if( CheckActionState( ActionState.STANDARD ) == false ) return;
		Debug.Log("スティール");

		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 10.735f, -41.385f, -6.521f );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( 55.651f, 0, 0 );
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 288.906f, 6.106f, -12.504f );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( -78.65701f, 72.608f, -35.664f );
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( -8.587001f, 0, 0 );

		// Faces the ball at once, bypassing the movement gate in MoveRot.
		Vector3 vec = ( BM.GetBallPos(true,false,false) - GetPos() ).normalized;
		MoveRot( vec,true,true );
		actionInterval = SLIDING_INTERVAL;
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.STEAL );
		// Forced so it replaces even an identical action already at the front.
		SetAction( AiSteal, true, true );
		// The state is CATCH_PREV, so each frame runs CatchPrevAction: it counts down the 1.2 s
		// set above while facing the ball, then returns to STANDARD with AiStandby.
		actionState = ActionState.CATCH_PREV;

	}
	
	//*********************************************
	/**
	* @name = JumpAction
	* @desc = ジャンプ中の処理
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	protected void JumpAction() {
		// Once the jump time runs out, the character freezes for JUMP_FREEZE_TIME.
		actionInterval -= Time.deltaTime;
		if( actionInterval <= 0 ){
			ChangeFreezeState( JUMP_FREEZE_TIME );
		}
	}

	//*********************************************
	/**
	* @name = JumpBall
	* @desc = ジャンプボール
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void JumpBall() {
		Debug.Log("ジャンプ");
		// Only the designated jumper leaps; this also makes repeated calls from AiJumpBallJumper
		// harmless.
		if( CheckActionState( ActionState.JUMP_BALL_JUMPER ) == false ) return;
		lastJumpPos = GetPos();

		// ジャンプアニメーション
		for( int j = 0;j < 1;j ++ ){
			// Each loop runs once: index 3 is SHOULDER_L and index 5 is ARM_L in BodyPartsList.
			bodyParts.Parts(3 + j).SetLocalEulerAngles( 340, 180, 180 ); // ボールを投げる方へ
		}
		for( int j = 0;j < 1;j ++ ){
			TransformExtension.SetLocalEulerAnglesX( bodyParts.Parts(5 + j), 0 ); // ボールを投げる方へ
		}

		// Not normalized, so the horizontal push grows with distance from the centre circle.
		Vector3 vec = FM.GetAnchors().CenterCircle.position - GetPos();

		// Ends with the body non-kinematic so the impulse below takes effect.
		rigid.isKinematic = true;
		rigid.isKinematic = false;
		// Impulse = (toCentre × 49 + up × 490) × 0.9. One unit from the centre this gives about 44
		// sideways and 441 upward.
		rigid.AddForce( ( vec * JUMP_POWER * 0.1f + this.transform.up * JUMP_POWER ) * 0.9f, ForceMode.Impulse );

		actionState = ActionState.JUMP_BALL_JUMP;
	}

	//*********************************************
	/**
	* @name = JumpBallEnd
	* @desc = ジャンプボールの終了処理
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void JumpBallEnd() {

		// Colliders stay off during the walk back, so the jumper cannot touch the ball or other
		// characters until it arrives.
		SetDisableCollider( true );
		ResetObjPosition();
		// Team 0 retreats toward −z and team 1 toward +z, two units from where it landed.
		Vector3 backVec = teamNo == 0 ? Vector3.back : Vector3.forward;
		
		movePos = this.transform.position + backVec * 2;
		movePos.y = BM.GetBallPos( true,false,false ).y;
		movePoslist.Clear();
		movePoslist.Add( movePos );
		rigid.isKinematic = false;
		// A multiplier of 1.5 makes the retreat faster than other scripted moves, before the [1.5,
		// 3] clamp.
		moveSpeedMag = 1.5f;

		SetActionState( ActionState.JUMP_BALL_END );
		SetAction( AiJumpBallEndMovePos, true, true );
	}

	//*********************************************
	/**
	* @name = AirCatch
	* @desc = 宙に浮いてるボールを受け取る行為
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	protected void AirCatch() {
		// Prepares the ball for the shot position before the character enters the air-catch state.
		BM.GetBall().SettingShootPosition();

		// Times out after 3 s in AirCatchAction if no landing has resolved the catch.
		actionInterval = AUTO_CHANGE_STATE;
		SetAction( AiAirCatch, true, true );
		actionState = ActionState.AIR_CATCH;
	}

	//*********************************************
	/**
	* @name = AirCatchAction
	* @desc = 宙に浮いているボールを受け取る行為のアクション
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	protected void AirCatchAction() {
		actionInterval -= Time.deltaTime;
		if( actionInterval <= 0 ){
			ChangeFreezeState( JUMP_FREEZE_TIME );
		}
	}

	//*********************************************
	/**
	* @name = BallDeadEnd
	* @desc = ボールデッドが終了したときの処理
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void BallDeadEnd() {
		// A null action is allowed here: AiMove skips a null last entry, so the character runs no
		// AI until something calls SetAction again.
		setPlayMethod = null;
		actionState = ActionState.STANDARD;
		// Forced with a null action, so any queued actions are dropped too.
		SetAction( null, true, true );
	}

	//*********************************************
	/**
	* @name = GoOutfield
	* @desc = アウトフィールドへ移動
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public virtual void GoOutfield( Vector3[] _pos ) {
		// Idempotent: a character already in the outfield is ignored.
		if( IsOutfield == true ) return;

		SetPositionState( PositionState.OUT );
		// The zone and out flag change at once; the walk to the outfield starts only after any
		// freeze ends.
		IsOut = true;
		SetHeadhandActive(false);
		isMoveField = true;

		// The coroutine lets the knock-back freeze finish before the walk starts.
		StartCoroutine( KnockBackWaitOut ( _pos ) );
	}
	/// <summary>
	/// Polls once per frame until the FREEZE state ends.
	/// </summary>
	protected IEnumerator KnockBackWaitOut ( Vector3[] _pos  ){
		// 吹き飛ばし中は待つ
		while( CheckActionState( ActionState.FREEZE ) ){
			yield return null;
		}
		
		// Made the throw-in thrower meanwhile: it is already walking to its spot in the outfield.
		if( CheckActionState( ActionState.MOVE_POS ) ) yield break;
		// Half speed multiplier before the [1.5, 3] clamp.
		SetMoveField( _pos, 0f, 0.5f );
	}

	//*********************************************
	/**
	* @name = GoInfield
	* @desc = インフィールドへ移動
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public virtual void GoInfield( Vector3[] _pos ) {
		// Idempotent like GoOutfield, but the walk starts at once, with no wait for a freeze.
		if( IsInfield == true ) return;
		
		// SetMoveField ignores a null or empty path, and the zone still switches to IN after it.
		SetMoveField( _pos, 0f, 0.5f );
		SetPositionState( PositionState.IN );
	}

	//*********************************************
	/**
	* @name = CatchPrevAction
	* @desc = ボールを受ける直前のアクション
	* @param = Non
	* @return = Non
	*/
	//*********************************************
	protected void CatchPrevAction() {
		// Keeps facing the ball through the wind-up.
		actionInterval -= Time.deltaTime;
		LookBall();

		// If no catch arrives in time, the character resets its pose and goes back to standby.
		if( actionInterval <= 0 ){
			ResetMotion();
			actionState = ActionState.STANDARD;
			SetAction( AiStandby, true, true );
		}
	}

	//*********************************************
	/**
	* @name = CatchPrev
	* @desc = ボールを受ける直前を起こす
	* @param = Non
	* @return = Non
	*/
	//*********************************************
	public void CatchPrev() {
		// Like Steal, this only starts from STANDARD.
		if( CheckActionState( ActionState.STANDARD ) == false ) return;

		Vector3 vec = ( BM.GetBallPos(true,false,false) - GetPos() ).normalized;
		MoveRot( vec,true,true );

		CatchPrevAnimation();

		actionInterval = CATCH_PREV_TIME;
		// Uses the same sound as Steal.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.STEAL );
		actionState = ActionState.CATCH_PREV;
	}
	protected void CatchPrevAnimation(){
		// ボールを受ける直前のアニメーション
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 8, 0, 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( -100, 110, 180 );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( -80, 70, 0 );
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( 0, 0, 0 );
	}

	//*********************************************
	/**
	* @name = CatchSuccessAction
	* @desc = ボールを受け取った後のアクション
	* @param = Non
	* @return = Non
	*/
	//*********************************************
	protected void CatchSuccessAction() {
		// Counts down the rigor time set by CatchSuccess.
		actionInterval -= Time.deltaTime;

		if( isPrevNiceCatch == false ){
			// Slide speed falls linearly with the remaining time: a normal catch starts at 2 × 1.0
			// = 2 and reaches 0 when rigor ends.
			float speed = isSuperPrevColBall ? CATCH_BACK_SPEED_SUPER : CATCH_BACK_SPEED;
			speed *= actionInterval;
			rigid.velocity = prevColBallDir * speed;
		}

		if( actionInterval <= 0 ){
			ResetMotion();
			// Puts the held ball back to its standing position once the catch recovery is over.
			Ball.SettingStandPosition();
			actionState = ActionState.STANDARD;
			SetAction( AiStandby, true, true );
		}
	}


	//*********************************************
	/**
	* @name = CatchSuccess
	* @desc = ボールを受け取ったら呼ばれるメソッド
	* @param = _isNice		ナイスキャッチかどうか
	* @return = Non
	*/
	//*********************************************
	protected virtual void CatchSuccess( bool _isNice ) {
		// スティール後後硬直中は無視
		if( CheckActionState( ActionState.STANDARD ) == false
		 && CheckActionState( ActionState.CATCH_PREV ) == false ) return;

		// Runs only from STANDARD or CATCH_PREV; a character in another timed state keeps its
		// current state.
		CatchSuccessAnimation();

		// A nice catch recovers in 0.3 s instead of 1 s and skips the slide.
		actionInterval = _isNice ? CATCH_NICE_RIGOR_TIME : CATCH_RIGOR_TIME;
		isPrevNiceCatch = _isNice;
		isSuperPrevColBall = Ball.IsSuper;
		// The throw direction is flattened and normalized, so the slide stays horizontal at the
		// intended speed.
		prevColBallDir = BM.GetPrevThrowBallVec();
		prevColBallDir.y = 0;
		prevColBallDir = prevColBallDir.normalized;
		// Only a normal catch plays the slide sound; both kinds then play a catch sound chosen by
		// shot type.
		if( _isNice == false ) SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SLIDING );
		if( Ball.IsSuper ){
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CATCH_SUPER );
		}
		else {
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CATCH_NORMAL );
		}
		SetAction( AiCatchSuccess, true, true );
		actionState = ActionState.CATCH_SUCCESS;
	}
	protected void CatchSuccessAnimation(){
		// ボールを受け取った後のアニメーション
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 8, 0, 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( -100, 165, 180 );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( -80, 15, 0 );
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 0, 0, 0 );
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( 0, 0, 0 );
	}

	//*********************************************
	/**
	* @name = Charge
	* @desc = チャージ
	* @param none
	*/
	//*********************************************
	public void Charge() {
		// Idempotent while already charging.
		if( isCharge == true ) return;
		// Cancels any remaining throw pose so UpdateMethod and Move resume immediately.
		throwAnimationTime = -1;
		ChargeAnimation();

		isCharge = true;
	}

	//*********************************************
	/**
	* @name = ChargeReset
	* @desc = チャージを中止
	* @param none
	*/
	//*********************************************
	public void ChargeReset() {
		// Only acts if a charge is in progress.
		if( isCharge == false ) return;
		ResetMotion();
		Ball.SettingStandPosition();
		isCharge = false;
	}
	//*********************************************
	/**
	* @name = ChargeAnimation
	* @desc = 溜めアニメーション
	* @param none
	*/
	//*********************************************
	public void ChargeAnimation() {
		// アニメーション
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles( -6.75f , 0 , 0 );
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 0 , 25 , 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( -112.29f , 0 , 0 );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( -112.29f , 0 , 50 );
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 0 , 0 , 0 );
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( 0 , 0 , 0 );

		// ボールの持たせる座標設定
		Ball.SettingChargePosition();
	}

	//*********************************************
	/**
	* @name = ThrowAnimation
	* @desc = 放つアニメーション
	* @param none
	*/
	//*********************************************
	public void ThrowAnimation() {
		// アニメーション
		ChargeReset();

		// ChargeReset has already restored the neutral pose and the ball's stand position; these
		// are the same angles Steal uses.
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles( 10.735f , -41.385f , -6.521f );
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles( 55.651f , 0 , 0 );
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles( 288.906f , 6.106f , -12.504f );
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles( -78.65701f , 72.608f , -35.664f );
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles( -8.587001f , 0 , 0 );
		// The throw pose is held for 0.2 s. While it lasts, UpdateMethod returns early.
		throwAnimationTime = 0.2f;
	}

	//*********************************************
	/**
	* @name SuperJumpMove
	* @desc	= スーパージャンプ移動(ジャンプしてから投げる)
	* @param = _power	ボールの力
	* @param = _targetChara ボールを投げる相手
	* @return = 
	*/
	public void SuperJumpMove( float _power,CharacterScript _targetChara ){
		// Runs as a coroutine, so the throw happens a few frames later, after the jump.
		StartCoroutine( _SuperJumpMove( _power, _targetChara ) );
	}
	protected IEnumerator _SuperJumpMove( float _power,CharacterScript _targetChara ){
		// Blocks AiPass and AiAttack until the coroutine ends or aborts.
		isSuperJumpMove = true;

		// A single upward impulse; ADD_GRAVITY pulls the character back down.
		rigid.AddForce( this.transform.up * JUMP_POWER_SHOOT, ForceMode.Impulse );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SLIDING, false, 0.4f );

		float timer = 0;
		// Holds the charge pose each frame for JUMP_TIME_SHOOT (0.3 s).
		while( timer < JUMP_TIME_SHOOT ){
			ChargeAnimation();
			timer += Time.deltaTime;
			yield return null;

			// Checked after each yield: if the ball was lost during the jump, the throw is
			// cancelled and the action is left as it was.
			if( ! MCM.CheckHaveBallChara( this ) ) {
				isSuperJumpMove = false;
				yield break;
			}
		}

		// Throws only if the character still held the ball through the whole jump.
		MCM.ThrowBallSuper( _power, this, _targetChara );

		isSuperJumpMove = false;
		SetAction( AiStandby, true, true );
	}
	
	//*********************************************
	/**
	* SuperThrowAnimation
	* @desc	= シュート時に体を回す演出
	* @param = 
	* @return = 
	*/
	public void SuperThrowAnimation(){
		StartCoroutine( _SuperThrowAnimation() );
	}
	protected IEnumerator _SuperThrowAnimation(){
		// Spins the body one full turn in half a second: the angle is sin(t·π) × −360, so t = 0.25
		// gives about −255° and t near 0.5 nears −360.
		float timer = 0;
		while( timer < 0.5f ){
			// Rotates obj, not the root, so physics facing and aim are not affected.
			obj.transform.SetLocalEulerAnglesY( Mathf.Sin( timer * Mathf.PI ) * -360 );
			yield return null;
			timer += Time.deltaTime;
		}
		obj.transform.SetLocalEulerAnglesY( 0 );
	}

	//*********************************************
	/**
	* @name = CreateSuperCharaEffect
	* @desc = スーパー状態のキャラエフェクト生成
	*/
	public void CreateSuperCharaEffect(){
		// Parented to this character at its position, so the effect follows it.
		if( superCharaEffect != null ) return;
		superCharaEffect = Instantiate( Resources.Load( ResourceName.EFFECT_SUPER_CHARA )
			,this.transform.position,Quaternion.identity,this.transform ) as GameObject;
	}
	public void DestroySuperCharaEffect(){
		if( superCharaEffect == null ) return;
		Destroy( superCharaEffect );
	}

	//*********************************************
	/**
	* @name = PlaySeRun
	* @desc = 足音を再生
	* @param = None
	*/
	//*********************************************
	protected void PlaySeRun() {
		// プレイヤーが操作しているキャラのとき
		if( MCM.CheckControlChara( this ) ){
			// Footsteps are heard only for the character the player is controlling.
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.RUN, false, 0f, 0.2f );
		}
	}
	public bool CheckPositionType( GameDataParams.PositionType _type ){
		return positionType == _type;
	}

	//*********************************************
	/**
	* @name = CheckCharaHide
	* @desc = キャラが非アクティブかどうか
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public bool CheckCharaHide() {
		// Hiding the body anchor, as AiReturnBench does, counts as hidden even though the root
		// stays active.
		return bodyParts.bodyAnchor.activeSelf == false;
	}

	//*********************************************
	/**
	* @name = SetActionState
	* @desc = 行動状態を設定
	* @param = _state	行動状態
	*/
	//*********************************************
	public void SetActionState( ActionState _state ) {
		// These states move or tilt the body, so the pose is reset before the state is
		// overwritten.
		if( actionState == ActionState.STEAL
		 || actionState == ActionState.JUMP
		 || actionState == ActionState.AIR_CATCH ){
			 // スティール,ジャンプボールジャンパー,ジャンプ,空中キャッチ中は
			 // 位置を戻しておく
			ResetObjPosition();
		}
		actionState = _state;
	}

	//*********************************************
	/**
	* @name = ResetObjPosition
	* @desc = 肉体の位置を戻す
	* @param = None
	*/
	//*********************************************
	public void ResetObjPosition() {
		// Undoes knock-back or lunge offsets on the body child and keeps only the root's yaw.
		obj.SetLocalPosition( 0,0,0 );
		obj.SetLocalEulerAngles( 0,0,0 );
		transform.SetEulerAngles( 0,transform.rotation.eulerAngles.y,0 );
		ResetMotion();
		// Normal play locks X and Z rotation; CharaKnockBack unlocks X so the body can tip over.
		rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}

	//*********************************************
	/**
	* @name = OnCollisionEnter
	* @desc = 当たり判定
	* @param = _collider	接触相手
	*/
	//*********************************************
	private void OnCollisionEnter( Collision _col ) {
		// ジャンプボール開始調整用
		if( CAC.MGM.IsGameStart == false && CheckActionState( ActionState.JUMP_BALL_JUMP ) && _col.transform.tag == "Ball" ){
			// Jump-ball tip: before the game starts, a jumping character's touch on the ball
			// records the hit, places the ball 0.5 above its head and sends it forward at 10
			// units/s, then starts the game.
			Ball.SetLastHitChara( this );

			// A negative trap interval is passed here before the tip.
			BM.SettingTrapInterval( -1 );
			Ball.transform.SetPosition( GetPos().x, GetPos().y, GetPos().z);
			Ball.transform.AddPositionY( GetCharaHeight() + 0.5f );
			Ball.GetRigid().velocity = transform.forward * 10;
			MCM.GameStart();
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHARA_HIT );
			return;
		}

		// ゲーム進行状態のチェック
		if( SingletonCustom<MainGameManager>.Instance.CheckInPlayOrEndWait() == false ) return;
		// The character walking off the jump ball does not react to anything.
		if( CheckActionState( ActionState.JUMP_BALL_END ) ) return;

		// Landing on Field or Object ends a jump with a freeze. An air catch becomes a real catch
		// only if this character holds the ball when it lands.
		if( _col.transform.tag == "Field" || _col.transform.tag == "Object" ){
			switch( actionState ){
				case ActionState.JUMP :
					ChangeFreezeState( JUMP_FREEZE_TIME );
					break;
				// A jumper that lands holding the ball finishes the catch; otherwise it freezes
				// like an ordinary landing.
				case ActionState.AIR_CATCH :
					// ジャンパーが接地したらキャッチ処理に変更
					if( MCM.CheckHaveBall( this ) ){
						actionState = ActionState.STANDARD;
						ResetObjPosition();
						SetAction( AiStandby, true, true );
						BM.GetBall().Catch( this );
					}else {
						ChangeFreezeState( JUMP_FREEZE_TIME );
					}
					break;
			}
		}

		// A frozen character still counts as the last to touch the ball when hit.
		if( _col.transform.tag == "Ball" && CheckActionState( ActionState.FREEZE ) ){
			Ball.SetLastHitChara( this );
		}

		// ボール持ちがいないなら
		if( BM.CheckBallState( BallManager.BallState.KEEP ) == true ){

		}
		// ボールが自由なら
		else if( BM.CheckBallState( BallManager.BallState.FREE ) == true && _col.transform.tag == "Ball" ){

			// 吹き飛ばし状態の場合
			if( CheckKnockBackChara() ){
				// Only a free ball reacts: either it knocks the character back, or the contact
				// becomes a catch, pick-up or deflection.
				CharaKnockBack();
			}else {
				// ボール接触時処理
				ContactBall();
			}
		}
	}
	private void OnTriggerStay( Collider _col ) {
		// Throttled to one check per 0.1 s, and only once the ball is free, so a ball lingering in
		// the trigger is not handled every physics step.
		if( triggerCheckInterval > 0 ) return;
		// ゲーム進行状態のチェック
		if( SingletonCustom<MainGameManager>.Instance.CheckInPlayOrEndWait() == false ) return;
		if( CheckActionState( ActionState.JUMP_BALL_END ) ) return;

		// ボールが自由なら
		if( BM.CheckBallState( BallManager.BallState.FREE ) == true ){
			// The throttle restarts on any free-ball check, even when the overlapping collider is
			// not the ball.
			triggerCheckInterval = 0.1f;
			if( _col.transform.tag == "Ball" ){
					// 吹き飛ばし状態の場合
					if( CheckKnockBackChara() ){
						CharaKnockBack();
					}else {
						// ボール接触時処理
						ContactBall();
					}
			}
		}
	}
	//*********************************************
	/**
	* @name = CharaKnockBack
	* @desc = キャラが吹き飛ぶときのメソッド他
	* @param = none
	*/
	//*********************************************
	protected virtual void CharaKnockBack( bool _charaOnly = false ){
		// Knock-back direction blends away-from-ball (weight 1.5) with the ball's travel
		// direction. The sum is normalized and scaled to 5, or 7.5 for a super shot.
		if( BM.CheckBallState( BallManager.BallState.FREE ) == true ){
			CalcManager.mCalcVector3
			= ( ( GetPos() - Ball.transform.position ).normalized * 1.5f
				+ Ball.GetMoveVec( false ).normalized ).normalized * 5;
			// Super shots push 1.5 times harder.
			if( Ball.IsSuper ) CalcManager.mCalcVector3 *= 1.5f;

			// Keeps the current vertical velocity so the push is only horizontal.
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
			Ball.SetLastHitChara( this );
		}else {
			// Without a free ball, the push is straight away from the ball holder at speed 8.
			CalcManager.mCalcVector3 = -( MCM.GetHaveBallChara().GetPos() - GetPos() ).normalized * 8;
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
		}

		// Tips the body back 45° and shifts it, as the visible knocked-down pose.
		obj.SetLocalPosition( 0, 0.11f, 0.374f );
		obj.SetLocalEulerAngles( -45, 0, 0 );
		// Frees X rotation and locks Y and Z, the reverse of ResetObjPosition's constraints.
		rigid.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		breakEffect.Play();
		if( Ball.IsSuper ){
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.SUPER_SHOOT_HIT );
		}else {
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CHARA_BREAK );
		}

		actionState = ActionState.FREEZE;

		// Marks this character as having sent the ball out and starts the team's recovery
		// handling.
		Ball.SetTempOutChara( this );
		MCM.RecoveryStartSetting( teamNo );
		Ball.IsBound = true;
		isSuperPrevColBall = Ball.IsSuper;
		prevColBallDir = BM.GetPrevThrowBallVec();
		prevColBallDir.y = 0;
		prevColBallDir = prevColBallDir.normalized;

		// With _charaOnly set, only the character is knocked back and the ball's velocity is left
		// alone.
		if( _charaOnly == false ){
			// ボール反射方向計算
			if( Ball.IsSuper ){
				// A super hit freezes for 3.5 s, against 2.5 s for a normal hit.
				freezeTime = 3.5f;	// スーパーショットを受けたら動けない時間が長い

				Vector3 vec = BM.GetPrevThrowBallVec();
				// A super rebound keeps 10–15% of the throw speed and turns 135–225°, so it heads
				// roughly back toward the thrower.
				vec *= Random.Range( REBOUND_REFLECT_POWER_MIN_SUPER, REBOUND_REFLECT_POWER_MAX_SUPER );
				vec = Quaternion.Euler( 0, Random.Range( 135.0f, 225.0f ), 0 ) * vec;
				// Example for the upward chance: thrower offense 8 and own defense 5 give 50 − 3 ×
				// 2 = 44; a CPU factor of 0.5 would then give 22.
				int ballUpPer = REBOUND_UP_PER;
				int ballUpStatusCorr = Ball.GetLastThrowChara().GetCharaParam().offense
				- charaParam.defense;
				ballUpPer -= ballUpStatusCorr * REBOUND_UP_STATUS_ADD_PER;
				ballUpPer = Mathf.FloorToInt( ballUpPer * REBOUND_UP_SUPER_CORR );

				// プレイヤーならチート反映
				if( MCM.IsPlayer( teamNo ) ){
					// A player team with bound-up enabled always gets the upward rebound.
					if( MCM.CheckBallBoundUp( teamNo ) ){
						ballUpPer = 100;
					}
				}else {
					// CPU難易度補正反映
					ballUpPer = Mathf.FloorToInt( ballUpPer * CpuAi.GetBallUpPerCorr( teamNo ) );
				}

				// Upward rebounds get 3–5 units/s of lift; failed rolls slam down at −10.
				if( CalcManager.IsPerCheck( ballUpPer ) ){
					vec.y = Random.Range( REBOUND_UP_POWER_MIN_SUPER, REBOUND_UP_POWER_MAX_SUPER );
					Ball.GetRigid().velocity = vec;
				}
				else {
					vec.y = REBOUND_DOWN_POWER_SUPER;
					Ball.GetRigid().velocity = vec;
				}
			}else {
				// A normal hit freezes for 2.5 s.
				freezeTime = 2.5f;

				Vector3 vec = BM.GetPrevThrowBallVec();
				vec *= Random.Range( REBOUND_REFLECT_POWER_MIN, REBOUND_REFLECT_POWER_MAX );
				// A normal rebound keeps 20–35% of the throw speed in any horizontal direction,
				// with the same percent rules as the super branch.
				vec = Quaternion.Euler( 0, Random.Range( 0.0f, 360.0f ), 0 ) * vec;
				int ballUpPer = REBOUND_UP_PER;
				int ballUpStatusCorr = Ball.GetLastThrowChara().GetCharaParam().offense
				- charaParam.defense;
				ballUpPer -= ballUpStatusCorr * REBOUND_UP_STATUS_ADD_PER;
				// プレイヤーならチート反映
				if( MCM.IsPlayer( teamNo ) ){
					if( MCM.CheckBallBoundUp( teamNo ) ){
						ballUpPer = 100;
					}
				}else {
					// CPU難易度補正
					ballUpPer = Mathf.FloorToInt( ballUpPer * CpuAi.GetBallUpPerCorr( teamNo ) );
				}

				if( CalcManager.IsPerCheck( ballUpPer ) ){
					vec.y = Random.Range( REBOUND_UP_POWER_MIN, REBOUND_UP_POWER_MAX );
					Ball.GetRigid().velocity = vec;
				}
				else {
					vec.y = REBOUND_DOWN_POWER;
					Ball.GetRigid().velocity = vec;
				}
			}
		}

		SetAction( AiFreeze, true, true );
	}

	//*********************************************
	/**
	 * CheckOutOfBounds
	 * @desc	= 場外かどうか
	 * @param	= _pos	判定座標
	 */
	//*********************************************
	protected bool CheckOutOfBounds( Vector3 _pos ){
		return false;
	}
	
	protected void RingCheckAction( string _tag ){
	}

	/**
	*	一定時間後にkinematic解除
	*/
	protected IEnumerator _ResetKinematic( float _delay ){
		// Waits real game time before making the body dynamic again.
		yield return new WaitForSeconds(_delay);
		rigid.isKinematic = false;
	}

	//*********************************************
	/**
	* @name = ContactBall
	* @desc = ボールと接触したときの処理
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	protected virtual void ContactBall( bool _isLate = false ){
		// Every contact is reported before the branch below.
		CAC.MGM.BallContactCharacter();

		// 吹き飛ばし中じゃないか
		if( CheckActionState( ActionState.FREEZE ) == false ){
			// Takes the catch or pick-up path when the ball may be picked up or was last touched
			// by an opponent. Otherwise the ball only deflects.
			if( BM.CheckPickUpBall(this) || ( Ball.GetLastHitChara() != null && Ball.GetLastHitChara().teamNo != TeamNo ) ){
				// スティール後硬直中でもない
				BM.GetBall().SetLastStandPos( lastJumpPos, teamNo );
				// A nice-catch chance exists only for an opponent's ball still in flight and an
				// on-time contact (_isLate false).
				if( _isLate == false && CheckOpponentBallAir() ){
					// Player teams use the player's nice-catch check. CPU teams pass whether the
					// ball came from behind (dot with forward below 0) and how long it has been in
					// flight.
					bool isNice
					 = MCM.IsPlayer( teamNo ) ?
						MCM.CheckBallCatchNice( TeamNo ) :	// プレイヤーチェック
						CpuAi.CheckNiceCatch(	TeamNo,Ball.IsSuper,
												( Vector3.Dot( BM.GetBallPos( true,false,false )  - GetPos()
													, ( this.transform.forward )) < 0 ),BM.GetThrowedTime() ); // AIチェック
				 	 CatchBall( isNice );
				}
				else {
					// ナイスキャッチチャンスはないかも
					CatchBall();
				}
			}
			// 直ちにパスの時
			else {
				// The ball only records the toucher and plays a kick sound; no catch occurs.
				Ball.SetLastHitChara( this );
				SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.KICK, false, 0, 0.5f );
			}
		}
		else {
			// A frozen character deflects the ball rather than catching it.
			Ball.SetLastHitChara( this );
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.KICK, false, 0, 0.5f );
		}

	}
	
	//*********************************************
	/**
	* CatchBall
	* @desc	= ボールを受け取ったときの処理
	* @param	none
	*/
	//*********************************************
	protected virtual void CatchBall( bool _isNice = false ){
		// スティール後後硬直中じゃない
		if( CheckActionState( ActionState.STANDARD ) == false ){
			// Any non-STANDARD state gets its remaining timer cut to 0.2 s, so the current timed
			// action ends almost at once.
			actionInterval = STEAL_RIGOR_TIME;
		}
		CharacterScript passChara = Ball.GetLastThrowChara();

		// Catching an opponent's throw turns to face back along the throw, reports an enemy catch
		// and plays the catch pose.
		if( CheckOpponentBallAir() ){
			this.transform.SetEulerAngles( 0, CalcManager.Rot( -BM.GetPrevThrowBallVec(),CalcManager.AXIS.Y ) , 0 );
			MCM.SuccessEnemyBallCatch( TeamNo, _isNice );
			CatchSuccess( _isNice );

		}
		else if( CheckAllyBallAir() ){
			// An ally pass also turns to face the passer, but only reports a pass catch and takes
			// no catch pose.
			this.transform.SetEulerAngles( 0, CalcManager.Rot( -BM.GetPrevThrowBallVec(),CalcManager.AXIS.Y ) , 0 );
			MCM.SuccessPassBallCatch( TeamNo );
		}

		// Ownership moves to this character in every branch, including loose-ball pick-ups.
		MCM.CatchBall( this );
		
		// Zeroes the move vector so the turn above does not set off run animation.
		prevPos = nowPos = this.transform.position;
	}

	//*********************************************
	/**
	* CheckBallSteal
	* @desc	= ボールがスティールできるプレイヤーかどうか
	* @param	_chara	スティールしてきたキャラ
	*/
	//*********************************************
	protected bool CheckBallSteal( CharacterScript _chara,bool _ballHit,bool _backPress = false ){
		return false;
	}

	//*********************************************
	/**
	* CheckKnockBackChara
	* @desc	= キャラを吹き飛ばす必要があるかどうか
	* @param	none
	*/
	//*********************************************
	protected virtual bool CheckKnockBackChara(){
		// ボールが宙に浮いている場合(敵のボールのみ)
		if( CheckOpponentBallAir() ){
			// Only an opponent's airborne ball can knock back. Player teams are knocked back
			// unless their catch input succeeded.
			if( MCM.IsPlayer( TeamNo )){
				return ! MCM.CheckBallCatchSuccess( TeamNo );
			}else {
				// The CPU never gets knocked back by an opponent's pass.
				if( BM.CheckPrevThrowPass() ) return false;

				// A ball behind the character, with a negative dot product against forward, counts
				// as a back attack for the CPU catch roll.
				bool isBackAttack = ( Vector3.Dot( BM.GetBallPos( true,false,false )  - GetPos()
					, ( this.transform.forward )) < 0 );

				return ! CpuAi.CheckCatch( TeamNo, Ball.IsSuper, isBackAttack, BM.GetThrowedTime() );
			}
		}
		return false;
	}
	
	//*********************************************
	/**
	* CheckBallTrapSuccess
	* @desc	= ボールがトラップされたかどうか
	* @param	_passChara	ボールを出したキャラ
	* @param	_ballSpeed	ボールパス速度
	*/
	//*********************************************
	protected bool CheckBallTrapSuccess( CharacterScript _passChara,float _ballSpeed ){
		// Fails while the trap interval is not ready; after that it depends only on whether the
		// ball can be picked up.
		if( BM.CheckTrapInterval() == false ){
			return false;
		}
		
		// The first two parameters do not affect the result.
		return BM.CheckPickUpBall( this );
	}

	/**
	* CheckOpponenBallWait
	* @desc	= 待つ間に使う、敵が投げたボールが宙に浮いてるかどうか
	* @param	_teamNo	チームナンバー
	*/
	protected bool CheckOpponentBallAir() {
		// True only when the last thrower exists, is on the other team, and the ball has not
		// bounced yet. No thrower gives false.
		CharacterScript lastPassChara = Ball.GetLastThrowChara();
		// Once the ball has bounced it no longer counts as an airborne throw, so it can be caught
		// without a catch check.
		return ( lastPassChara != null && lastPassChara.teamNo != TeamNo && Ball.IsBound == false );
	}
	/**
	* CheckAllyBallWait
	* @desc	= 待つ間に使う、味方が投げたボールが宙に浮いてるかどうか
	* @param	_teamNo	チームナンバー
	*/
	protected bool CheckAllyBallAir(){
		CharacterScript lastPassChara = Ball.GetLastThrowChara();
		return ( lastPassChara != null && lastPassChara.teamNo == TeamNo && Ball.IsBound == false  );
	}

	//*********************************************
	/**
	* CheckKickoffPosition
	* @desc	= キックオフ位置まで到達したかどうか
	* @param	none
	*/
	//*********************************************
	public bool CheckKickoffPosition() {
		// Arrival within 0.1 of the standby spot counts as being in position.
		if( CalcManager.Length( gameStartStandbyPos,GetPos() ) <= STOP_CHECK_DISTANCE ){
			return true;
		}
		return false;
	}

	//*********************************************
	/**
	* CheckObj
	* @desc	= 生成したオブジェクトかどうか
	* @param	_obj	判定オブジェクト
	*/
	//*********************************************
	public bool CheckObj( GameObject _obj ) {
		// Matches either the body child or the root, so colliders on either level identify this
		// character.
		return obj.gameObject == _obj || this.gameObject == _obj;
	}
	//*********************************************
	/**
	* CheckActionState
	* @desc	= 指定の行動状態かどうか
	* @param	_state	行動状態
	*/
	//*********************************************
	public bool CheckActionState( ActionState _state ) {
		return actionState == _state;
	}

	//*********************************************
	/**
	* CheckPositionState
	* @desc	= 指定のポジション状態かどうか
	* @param	_state	ポジション状態
	*/
	//*********************************************
	public bool CheckPositionState( PositionState _state ) {
		return positionState == _state;
	}

	/**
	* CheckCanIntrusionArea
	* @desc	= 侵入可能エリアかどうかチェックして修正する
	* @param	_pos	修正座標
	*/
	public Vector3 CheckCanIntrusionArea( Vector3 _pos ) {
		return _pos;
	}
	
	//*********************************************
	/**
	* GetRigid
	* @desc	= Rigidbody取得
	* @param	none
	*/
	//*********************************************
	public Rigidbody GetRigid() {
		return rigid;
	}

	//*********************************************
	/**
	* GetMoveVec
	* @return	= キャラの移動ベクトル(1フレーム前から)
	*/
	//*********************************************
	public Vector3 GetMoveVec() {
		// This is displacement per frame, not velocity per second.
		return ( nowPos - prevPos );
	}

	//*********************************************
	/**
	* GetPos
	* @desc	= 座標取得
	* @param	_isLocal	ローカル座標かどうか
	*/
	//*********************************************
	public Vector3 GetPos( bool _isLocal = false ) {
		if( _isLocal ){
			return this.transform.localPosition;
		}
		return this.transform.position;
	}

	/**
	* GetCollider
	* @desc	= キャラに設定されているコライダー取得
	*/
	public CapsuleCollider GetCollider(){
		return charaCollider;
	}
	
	/**
	* GetCharaBodySize
	* @desc	= キャラの体のサイズを取得
	*/
	public float GetCharaBodySize(){
		return charaBodySize;
	}
	
	/**
	* GetCharaHeight
	* @desc	= キャラの高さを取得
	*/
	public float GetCharaHeight(){
		return charaHeight;
	}
	
	/**
	* GetFormationPos
	* @desc	= 自分のフォーメーション座標を取得
	* @param	_local	ローカル座標かどうか
	* @param	_half	半面状態か
	* @param	_deffense陣地かどうか（_falseなら攻撃側の陣地
	*/
	public Vector3 GetFormationPos( bool _local = true, bool _half = false, bool _deffense = true ) {
		// Reads the anchor's local position; without _half the z is doubled, so local z 5 becomes
		// 10.
		formationPos = formationAnchor.localPosition;
		// Doubling z stretches the half-court layout over the whole field.
		if( ! _half ) formationPos.z *= 2;
		// Converts through the anchor's parent to get a world position.
		if( ! _local ) formationPos = formationAnchor.parent.TransformPoint( formationPos );
		return formationPos;
	}
	
	/**
	* GetActionState
	* @desc	= 行動状態を取得
	*/
	public ActionState GetActionState () {
		return actionState;
	}
	
	/**
	* IsBallThrow
	* @desc	= ボールを投げたか
	*/
	public bool IsBallThrow() {
		return isBallThrow;
	}

	/**
	* IsBallKick
	* @desc	= ボールを蹴ったか
	*/
	public bool IsBallKick() {
		return isBallKick;
	}

	/**
	* IsSpecialAction
	* @desc	= スペシャルな行動を取っているか(コート外行く、ベンチに戻る等）
	*/	
	public bool IsSpecialAction(){
		// Checks only the front action (index 0), not what has been queued after it.
		return  CheckAiAction( AiFreeze, 0 ) || CheckAiAction( AiReturnBench, 0 ) 
			|| CheckAiAction( AiJumpBallJumper, 0 ) || CheckAiAction( AiJumpBallStandby, 0 )
			|| CheckAiAction( AiMovePos, 0 ) || CheckAiAction( AiAirCatch, 0 ) ;
	}

	//*********************************************
	/**
	* GetControlInterval
	* @return	= 直前のプレイヤー操作からの経過時間
	*/
	//*********************************************
	public float GetControlInterval() {
		return controlInterval;
	}

	/**
	* GetName
	* @desc	= キャラの名前
	*/
	public string GetName(){
		return name;
	}

	/**
	* GetUniformNumber
	* @desc	= ユニフォーム番号
	*/
	public int GetUniformNumber(){
		return uniformNumber;
	}
	
	/**
	* GetPositionType
	* @desc	= 自分のポジションタイプを取得
	*/
	public GameDataParams.PositionType GetPositionType() {
		return positionType;
	}
	
	/**
	* GetCharaParam
	* @desc	= ステータスパラメータを取得
	*/
	public StatusType GetCharaParam(){
		return charaParam;
	}

	/**
	* GetKickPowerCorr
	* @desc	= キック力計算の補正を取得
	* @return 	float型	補正値
	*/
	public float GetKickPowerCorr(){
		return kickPowerCorr;
	}

	/**
	* GetStaminaPer
	* @desc	= スタミナの割合を0~1で返す
	* @return 	float型	スタミナの割合
	*/
	public float GetStaminaPer(){
		// Clamped to [0, 1]; 4 of 8 gives 0.5.
		return Mathf.Max( Mathf.Min(staminaValue / staminaValueMax, 1), 0 );
	}
	
	/**
	* ConvertLocalPos
	* @desc	= 座標をキャラ行列を基準にローカル座標に変換
	* @param	_vec	変換座標
	*/
	public Vector3 ConvertLocalPos( Vector3 _pos ) {
		return transform.InverseTransformPoint( _pos );
	}

	/**
	* ConvertLocalVec
	* @desc	= ベクトルを向き依存のローカルベクトルに変換
	* @param	_vec	変換座標
	*/	
	public Vector3 ConvertLocalVec( Vector3 _vec ){
		// Team 1 plays mirrored, so x and z flip, which is a 180° turn about Y; team 0 vectors
		// pass through unchanged.
		if( teamNo == 1 ){
			_vec.x *= -1;
			_vec.z *= -1;
		}
		return _vec;
	}

	/**
	* ConvertWordVec
	* @desc	= ローカルベクトルをワールドベクトルに変換
	* @param	_vec	変換座標
	*/	
	public Vector3 ConvertWordVec( Vector3 _vec ){
		// The same mirror as ConvertLocalVec, which is its own inverse.
		if( teamNo == 1 ){
			_vec.x *= -1;
			_vec.z *= -1;
		}
		return _vec;
	}

	//*********************************************
	/**
	* CheckNoEntryArea
	* @desc	= 進入禁止エリアを考慮した座標を返す
	* @param	_pos	チェック座標
	*/
	//*********************************************
	public Vector3 CheckNoEntryArea( Vector3 _pos ){
		return _pos;
	}

	protected Transform OpponentGoal
	{
		get { return FM.GetOpponentGoal( teamNo ); }
	}


	//*********************************************
	//*********************************************
	/**
	* SetDisableCollider
	* @desc	= 当たり判定の無効切り替え
	* @param	_isDisable	無効にするかどうか
	*/
	//*********************************************
	public void SetDisableCollider( bool _isDisable ) {
		// The flag is stored before the colliders change, so FixedUpdate sees it from the next
		// physics step.
		isDisableCollider = _isDisable;

		for( int i = 0; i < collider.Length; i ++)
			collider[i].enabled = ! _isDisable;
	}

	/**
	* GetDisableCollider
	* @desc	= 当たり判定が無効かどうか
	* @param	none
	*/
	public bool GetDisableCollider() {
		return isDisableCollider;
	}
	
	/**
	* SetPositionState
	* @desc	= ポジション状態を設定
	* @param	_state	ポジション状態
	*/
	public void SetPositionState( PositionState _state ) {
		positionState = _state;
	}
	
	/**
	* GetPositionState
	* @desc	= ポジション状態を取得
	*/
	public PositionState GetPositionState() {
		return positionState;
	}
	
	/**
	* SetFormation
	* @desc	= フォーメーション情報を変更
	* @param	_formationNo フォーメーション番号
	* @param	_formationAnchor フォーメーション行列
	*/
	public void SetFormation( int _formationNo, Transform _formationAnchor ){
		formationNo = _formationNo;
		formationAnchor = _formationAnchor;
	}

	/**
	* SetFormationAnchor
	* @desc	= フォーメーション行列を変更
	* @param	_formationAnchor フォーメーション行列
	*/
	public void SetFormationAnchor( Transform _formationAnchor ){
		formationAnchor = _formationAnchor;
	}

	/**
	* GetFormationAnchor
	* @desc	= フォーメーション行列を取得
	*/
	public Transform GetFormationAnchor( ){
		return formationAnchor;
	}
	
	/**
	* SetHeadhandActive
	* @desc	= 鉢巻の有効切り替え
	* @param	_active 有効フラグ
	*/
	public void SetHeadhandActive( bool _active ){
		// Both variants switch together; which one shows depends on their own setup.
		headbandBoy.SetActive( _active );
		headbandGirl.SetActive( _active );
	}

	public bool IsFinishPutPressure{
		set {
			isFinishPutPressure = value;
		}
	}


	protected bool FirstActionCall(){
		// Returns true only on the first call after each SetAction or SetNextAction, then marks
		// the action as started.
		bool ret = isInitAiAction;
		isInitAiAction = true;
		return ( ret == false ); // 最初ならtrue
	}

	public void SetAction( AiActionMethod _action, bool _immediate = true, bool _forcibly = false ){
		// A non-forced request for the action already at the front does nothing, which lets AI
		// code call SetAction every frame without restarting timers.
		if( aiActionMethod.Count > 0 && aiActionMethod[0] == _action && _forcibly == false ) return;
		// A non-immediate request during the 1 s lock is dropped, not deferred.
		if( actionChangeInterval <= 0 || _immediate ){
			// Clears queued actions as well, so after this the list holds exactly one action.
			aiActionMethod.Clear();
			aiActionMethod.Add( _action );
			aiActionTime = 0;
			// Restarts the 1 s lock on non-immediate changes.
			actionChangeInterval = 1;
			isCallAiAction = false;
			isInitAiAction = false;
		}
	}

	public void SetNextAction( AiActionMethod _action, bool _immediate = true ){
		// Skips only when the action is already last; appended actions run from the next AiMove,
		// with the earlier ones kept underneath.
		if( aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] == _action ) return;
		if( actionChangeInterval <= 0 || _immediate ){
			// Unlike SetAction, this does not clear the list.
			aiActionMethod.Add( _action );
			aiActionTime = 0;
			actionChangeInterval = 1;
			isCallAiAction = false;
			isInitAiAction = false;
		}
	}

	// ボールを伴う行動思考ルーチン
	public void AiMove() {
		// ボールが 自由の時は
		if( ballSearchInterval <= 0 || BM.CheckBallState( BallManager.BallState.FREE ) ){
			// ボールベクトルまで考慮
			lookBallPos = BM.GetBallPos(true, false, false) + Ball.GetMoveVec(false);
			// A free ball refreshes the look target every frame; otherwise it refreshes at the
			// CPU's search interval.
			ballSearchInterval = CpuAi.GetBallSearchInterval( teamNo );
		}
		else {
			ballSearchInterval -= Time.deltaTime;
		}

		// A null or empty list skips the action and its timers, but the change lock still counts
		// down below.
		if( aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] != null ){
			AiState = (aiActionMethod[aiActionMethod.Count - 1].Method.Name);
			// Runs only the newest action; aiActionTime, the replanning interval and the obstacle
			// ignore time only advance when one ran.
			aiActionMethod[aiActionMethod.Count - 1]();
			isCallAiAction = true;
			aiActionTime += Time.deltaTime;
			movePosChangeInterval -= Time.deltaTime;
			ignoreObstacleTime -= Time.deltaTime;
		}
			
		// Counts down even with no action set, so the lock expires either way.
		actionChangeInterval -= Time.deltaTime;
	}

	public void AiJumpBallJumper() {
		// On the first call the jump delay is set to 0.3 s plus a CPU-specific delay.
		if( FirstActionCall() ){
			// 降下モーションになったら 1フレームのラグ
			// ほぼ一定 フレームだから　ラッキー
			gameStartInterval = 0.3f + CpuAi.GetJumpBallJumpDelay( teamNo );
		}

		// The delay counts only while the ball is falling (y velocity ≤ 0), so the jump is timed
		// from the peak of the toss.
		if( Ball.GetRigid().velocity.y <= 0 ){
			gameStartInterval -= Time.deltaTime;
			if ( gameStartInterval <= 0 ){
				JumpBall();
				// Pushed far out so the jump does not repeat; JumpBall's state guard also blocks
				// repeats.
				gameStartInterval = 10;
			}
		}
	}

	public void AiJumpBallStandby() {
	}

	/// <summary>
	/// While MoveTarget reports travel the branch is empty. On arrival the body snaps onto movePos,
	/// goes back to standby and STANDARD, and gets its colliders back.
	/// </summary>
	public void AiJumpBallEndMovePos(){
		//  目標座標へのベクトルを計算
		if( MoveTarget( movePos + Vector3.down, SYSTEM_MOVE_SPEED,
			STOP_CHECK_DISTANCE,
			Mathf.Max( Mathf.Min( ( movePos - GetPos() ).magnitude * moveSpeedMag, SYSTEM_SPEED_MAX ), SYSTEM_SPEED_MIN ) ) ){
		}
		else {
			// Snaps exactly onto the target, since arrival only needs to be within 0.1.
			rigid.MovePosition( movePos );
			SetAction( AiStandby, true, true );
			SetActionState( ActionState.STANDARD );
			SetDisableCollider( false );
		}

		AddGravity();
	}

	public void SettingReturnBench( Vector3 _benchPos ){
		// Dynamics are restored and the pose reset before the walk to the bench starts.
		rigid.isKinematic = false;
		ResetObjPosition();
		returnBenchPos = _benchPos;
		SetDisableCollider( true );
		SetAction( AiReturnBench, true, true );
	}
	public void AiReturnBench() {
		// On the first call a single waypoint is set and the layer becomes InvisibleChara for the
		// walk off.
		if( FirstActionCall() ) {
			movePoslist.Clear();
			movePoslist.Add( returnBenchPos );
			SettingLayer( "InvisibleChara" );
		}

		// Within 1.5 body sizes of the bench, the body and shadow are hidden instead of moving
		// further; the AI keeps running but the character stays put.
		if( CalcManager.Length( returnBenchPos,GetPos() ) <= GetCharaBodySize() * 1.5f ){
			bodyParts.bodyAnchor.SetActive( false );
			shadow.gameObject.SetActive( false );
		}else {
			// Speed is min(distance, 1) and the multiplier is the distance clamped into [1.5, 3],
			// so the walk keeps a minimum pace right up to the bench.
			Move( (returnBenchPos - GetPos()).normalized,
			(		Mathf.Min( CalcManager.Length( returnBenchPos,GetPos() ), SYSTEM_MOVE_SPEED ) ),	// 移動速度
			(		Mathf.Max( Mathf.Min( ( returnBenchPos - GetPos() ).magnitude, SYSTEM_SPEED_MAX ), SYSTEM_SPEED_MIN ) )	// 倍率(最小速度と最大値を再設定)
			,true );
		}
	}

	/**
	* SetGoalProduction
	* @desc	= ゴール演出を設定(点が入ったとき）
	* @param	_goalTeam	点が入ったチーム
	*/
	public void SetGoalProduction( int _goalTeam ) {
		// The goal celebration state also resets the body pose.
		actionState = ActionState.GOAL_PRODUCTION;
		ResetObjPosition();

		if( _goalTeam == teamNo ){	// 自分のチームが得点した
			// The first celebration jump comes sooner than later ones, after 0.5–0.75 s.
			joyJumpInterval = Random.Range(0.5f,0.75f);
			SetAction( AiJoy, true, true );
		}
		else {	// 自分のチームが失点した
			SetAction( AiDespair, true, true );
		}
	}

	public void AiDespair() {


	}

	public void AiJoy() {
		joyJumpInterval -= Time.deltaTime;
		if( joyJumpInterval <= 0 )
		{
			// Later jumps come every 1–2 s.
			joyJumpInterval = Random.Range(1f,2f);

			// Upward impulse of 300 per jump.
			rigid.AddForce( Vector3.up * 300, ForceMode.Impulse );
		}
	}

	/**
	* SetMovePos
	* @desc	= 指定座標に移動する命令を設定
	* @param	_pos	_移動座標
	* @param	_moveTime	_移動する秒数
	* @param	_moveSpeedMag	_移動速度倍率(0.5なら半分の速度に）
	* @param	_isReturn	_移動後に戻るかどうか
	*/
	public void SetMovePos( Vector3 _pos, float _moveTime, float _moveSpeedMag = 1, bool _isReturn = false ){
		// The body pose is reset before the move starts.
		ResetObjPosition();
		movePos = _pos;
		// The target height is taken from the ball, not from _pos.
		movePos.y = BM.GetBallPos( true, false, false ).y;
		movePoslist.Clear();
		movePoslist.Add( movePos );
		isMovePos = true;
		
		if( _isReturn ){
			// Remembers where the character stood so AiMovePos can bring it back.
			isMoveReturn = true;
			moveReturnPos = this.transform.position;
		}
		rigid.isKinematic = false;
		moveSpeedMag = _moveSpeedMag;
		Debug.Log("移動先 = " + _pos );
		actionState = ActionState.MOVE_POS;
		// Colliders stay off for the whole trip and come back on when AiMovePos arrives or
		// ForceEndMovePos runs.
		SetDisableCollider( true );
		SetAction( AiMovePos, true, true );
	}
	/**
	* SetMoveField
	* @desc	= フィールドに戻るように命令を設定
	* @param	_pos	_移動座標の配列
	* @param	_moveTime	_移動する秒数
	* @param	_moveSpeedMag	_移動速度倍率(0.5なら半分の速度に）
	*/
	public void SetMoveField( Vector3[ ] _pos, float _moveTime, float _moveSpeedMag = 1 ){
		// A null or empty path leaves the character and its state untouched.
		if( _pos == null || _pos.Length == 0 ){
			return;
		}
		ResetObjPosition();
		// movePos is the first point, which is also the final destination because MoveTarget works
		// from the end of the list back to index 0.
		movePos = _pos[ 0 ];
		movePos.y = BM.GetBallPos( true, false, false ).y;
		movePoslist.Clear();
		// The given order is kept, so _pos[last] is visited first and _pos[0] last; only movePos
		// gets the ball's height.
		for( int i = 0; i < _pos.Length; i ++ )
			movePoslist.Add( _pos[ i ] );
		isMovePos = true;
		isMoveField = true;
		rigid.isKinematic = false;
		moveSpeedMag = _moveSpeedMag;
		actionState = ActionState.MOVE_FIELD;
		SetDisableCollider( true );
		SetAction( AiMoveField, true, true );
	}

	/**
	* ForceEndMovePos
	* @desc	= 移動命令を終了
	* @param	none
	*/
	public void ForceEndMovePos(){
		// Ends any scripted move at once and teleports the body onto its final target.
		isMovePos = false;
		isMoveField = false;
		isMoveReturn = false;
		// Snaps onto movePos even if the character was still far from it.
		rigid.MovePosition( movePos );
		SetDisableCollider( false );
	}

	public void AiMovePos() {
		// Does nothing once the move has finished or was force-ended.
		if( isMovePos == false ){
			return;	// 移動中入ないなら移動しない
		}
		//  目標座標へのベクトルを計算
		// 目標にある程度近づいていなければ
		// ( NaviMove()でオーバーしないように調節するから離す )
		if( MoveTarget( movePos + Vector3.down, SYSTEM_MOVE_SPEED,
			STOP_CHECK_DISTANCE,
			 Mathf.Max( Mathf.Min( ( movePos - GetPos() ).magnitude * moveSpeedMag, SYSTEM_SPEED_MAX ),
			 	SYSTEM_SPEED_MIN ) ) ){
		}
		else {
			// Arrival without a return trip clears the move flags but keeps MOVE_POS and this
			// action.
			isMovePos = false;
			isMoveField = false;
			rigid.MovePosition( movePos );
			SetDisableCollider( false );
			// The return trip reuses the same speed multiplier and ends the return chain.
			if( isMoveReturn ){
				isMoveReturn = false;
				SetMovePos( moveReturnPos, 0, moveSpeedMag, false );
			}
		}

		AddGravity();
	}
	public void AiMoveField() {
		if( isMovePos == false ){
			return;	// 移動中入ないなら移動しない
		}
		//  目標座標へのベクトルを計算
		// 目標にある程度近づいていなければ
		// ( NaviMove()でオーバーしないように調節するから離す )
		if( MoveTarget( movePos + Vector3.down, SYSTEM_MOVE_SPEED, 
			STOP_CHECK_DISTANCE,
			 Mathf.Max( Mathf.Min( ( movePos - GetPos() ).magnitude * moveSpeedMag, SYSTEM_SPEED_MAX ), SYSTEM_SPEED_MIN ) ) ){
		}
		else {
			// Unlike AiMovePos, arrival here returns to STANDARD and standby.
			isMovePos = false;
			isMoveField = false;
			rigid.MovePosition( movePos );
			SetDisableCollider( false );
			// SetActionState is used here so any leftover body pose is reset too.
			SetActionState( ActionState.STANDARD );
			SetAction( AiStandby, true, true );
		}

		AddGravity();
	}

	/**
	* MoveTarget
	* @desc	= 目標座標に向かって移動させるメソッド n個の座標を移動先目標にしてAIで避けながら進む
	* @param	_movetarget 移動目標座標
	* @param	_maxSpeed	移動する最大速度
	* @param	_stopDistance 止まる距離
	* @param	_speedMag 移動速度計算段階での倍率
	*/
	protected bool MoveTarget( Vector3 _moveTarget,float _maxSpeed,float _stopDistance,float _speedMag = 1 ){

		// Runs while the current waypoint is beyond the stop distance. Passing or attacking AI, an
		// active ignore timer or a recent replan skip the detour logic.
		if( CalcManager.Length( movePoslist[movePoslist.Count - 1],GetPos() ) > _stopDistance ){
			// AIの行動途中で回避が再設定されないタイミング
			if( movePosChangeInterval <= 0 && ignoreObstacleTime <= 0
				&& CheckAiAction( AiPass ) == false && CheckAiAction( AiAttack ) == false ){
				// 後ろポジションのノードから削除
				// 後ろポジションから順で後ろポジションのノードを削除
				// ただし 1番目は除外(目標地のモーションが狂うので)
				for( int i = movePoslist.Count - 1;i > 0; i -- ){
					// Drops intermediate waypoints already within one body size, searching from
					// the end; index 0, the destination, is never removed here.
					float length = CalcManager.Length( movePoslist[i],GetPos() );
					if( length <= GetCharaBodySize() ){
						movePoslist.RemoveAt( i );
					}
				}
				// The newest waypoint is checked for a character in the way.
				Vector3 changeMovePos = movePoslist[movePoslist.Count - 1];
				// If blocked, a detour point is pushed and replanning waits 0.2 s.
				if( CheckChangeTargetPos( ref changeMovePos,changeMovePos ) ) {
					movePoslist.Add( changeMovePos );
					movePosChangeInterval = 0.2f;
				}else {
					// 経由地点が２つ以上あるなら衝突判定が行われなくなるまでPOSを削除
					if( isMoveField == false && movePoslist.Count >= 2 ){
						// Otherwise finds the first waypoint from the destination onward whose
						// straight path is clear and drops every later one. For [dest, d1, d2]
						// with dest blocked and d1 clear, d2 is removed.
						int size = movePoslist.Count;
						for( int i = 0;i < movePoslist.Count; i ++ ){
							Vector3 toMovePos = movePoslist[i] - GetPos();
							if( CheckCharacterFront( toMovePos, toMovePos.magnitude ) == false ){
								// 衝突してないなら
								size = i;
								break;
							}
						}
						// If no path is clear, size stays at Count and nothing is removed.
						for( int i = movePoslist.Count - 1;i > size; i -- ){
							movePoslist.RemoveAt( i );
						}
					}
				}
			}

 			// Speed is the distance to the waypoint capped at _maxSpeed, so the approach slows
 			// inside one unit for SYSTEM_MOVE_SPEED.
 			Move( (movePoslist[movePoslist.Count - 1] - GetPos()).normalized,
			(		Mathf.Min( CalcManager.Length( movePoslist[movePoslist.Count - 1],GetPos() ), _maxSpeed ) ),	// 移動速度
			_speedMag,true );
		}
		else if( movePoslist.Count > 1){
			// Reaching an intermediate waypoint pops it; the next call heads for the one beneath.
			movePoslist.RemoveAt( movePoslist.Count - 1 );
		}
		else {
			// False only when the last remaining point, the destination, has been reached.
			return false;
		}
		return true;
	}

	//*********************************************
	/**
	* SettingGameStartPos
	* @desc	= 次の準備のための待機座標を設定する
	* @param	_pos	待機座標
	*/
	//*********************************************
	public void SettingGameStartPos( Vector3 _pos 	){
		ResetObjPosition();
		gameStartStandbyPos = _pos;
		SettingStartStandbyPos();
		ResetPosData();
		// Teleports to the standby spot, then faces the centre circle.
		this.transform.LookAt( FM.GetAnchors().CenterCircle.position );
	}
	//*********************************************
	/**
	* SettingHalfStartPos
	* @desc	= 後半戦に入るときの位置に変更する
	* @param	_pos	待機座標
	*/
	//*********************************************
	public void SettingHalfStartPos( Vector3 _pos 	){
		ResetObjPosition();
		gameStartStandbyPos = _pos;
		// The second half walks to the standby spot through SetMovePos instead of teleporting.
		SetMovePos( gameStartStandbyPos, 0f, 1f, false ); //待機座標は向かうときにするので

		this.transform.LookAt( FM.GetAnchors().CenterCircle.position );
	}

	//*********************************************
	/**
	* SettingStartStandbyPos
	* @desc	= 待機座標に配置する
	* @param	none
	*/
	//*********************************************
	public void SettingStartStandbyPos() {
		// Also refreshes the ball look target and turns to face it at once.
		this.transform.position = gameStartStandbyPos;
		LookBall( true, true );
	}

	//*********************************************
	/**
	* @name = AiStandby
	* @desc = 待機AI
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void AiStandby(){
		// スタイールされた際にフラフラするため修正
		if( MCM.CheckOpponentAttack( teamNo ) == false ){
			// When the opponent is not attacking, the ball holder and the intended pass target
			// stand still.
			if( MCM.CheckHaveBallCharaPrev( this ) || MCM.CheckTargetChara( this ) ) return;
		}
		// 一時的に外に飛んでいったボールさんを待つ
		if( Ball.GetTempOutChara() != null && Ball.GetTempOutChara().TeamNo == teamNo ) return;

		// Horizontal offset to the formation anchor; the vertical part is dropped.
		Vector3 vec = formationAnchor.position - GetPos();
		vec.y = 0;

		// Moves only when more than 0.1 away from the anchor.
		if( vec.magnitude > STOP_CHECK_DISTANCE ){
			if( IsOutfield ){
				// The outfield is split into side and centre zones. When the character and its
				// anchor are on opposite x sides, or in different zones, it first runs to a corner
				// anchor rather than cutting straight across.
				bool fieldCornerSideRight = formationAnchor.localPosition.x > 0;
				bool status_posFlag = GetPos( true ).x > 0;
				bool formationPosOutCheck = FM.CheckInOutfieldSide( teamNo, formationAnchor.position );
				bool posOutCheck = FM.CheckInOutfieldSide( teamNo, GetPos() );
				bool formationCenterCheck = FM.CheckInOutfieldCenter( teamNo, formationAnchor.position );
				bool posCenterCheck = FM.CheckInOutfieldCenter( teamNo, GetPos() );

				// On the wrong side, it goes to its own side's corner if it stands in a side zone,
				// or to the far corner if the anchor is in a side zone.
				if( status_posFlag != fieldCornerSideRight ){	// 自分の配置が目標配置と逆の場合（大回しがいるか）
					// 相手のポジションが目標配置と同じ場合横のゾーンにいるのでポジションに上げる。
					if( posOutCheck ){
						Vector3 fieldCornerPos = status_posFlag
							? FM.RightOutfieldCornerAnchor[teamNo].position
							: FM.LeftOutfieldCornerAnchor[teamNo].position ;
						vec = fieldCornerPos - GetPos();
					}
					// 自分のポジションが反対陣地に配置についているので目標配置側へ下がる。
					else if( formationPosOutCheck ){
						Vector3 fieldCornerPos = status_posFlag
							? FM.LeftOutfieldCornerAnchor[teamNo].position
							: FM.RightOutfieldCornerAnchor[teamNo].position ;
						vec = fieldCornerPos - GetPos();
					}
				}
				else if( ( posCenterCheck && formationPosOutCheck ) || ( posOutCheck && formationCenterCheck ) ) {
					Vector3 fieldCornerPos = status_posFlag
						? FM.RightOutfieldCornerAnchor[teamNo].position
						: FM.LeftOutfieldCornerAnchor[teamNo].position ;
					vec = fieldCornerPos - GetPos();
			}
			}

 			// Runs at the normal run speed toward either the anchor or the chosen corner.
 			Move( vec.normalized,RUN_SPEED );

			// Starts watching the ball within one unit of the target.
			if( vec.magnitude < STOP_NEAR_DISTANCE ){
				LookBall();
			}
		}else {
			// At the spot the body is held down and keeps watching the ball.
			rigid.velocity = Vector3.down;
			LookBall();

			// A CPU-controlled infielder at its spot starts the catch wind-up when an opponent's
			// airborne ball's look point is within 3 units.
			if( MCM.CheckControlChara( this ) ){
				if( IsInfield && !MCM.IsPlayer( teamNo ) && CheckOpponentBallAir() ){
					Vector3 lookVec = GetLookBallPos() - GetPos();
					lookVec.y = 0;
					if( lookVec.magnitude < 3f ){
						CatchPrev();
					}
				}
			}
		}
	}

	public void AiRunTowardBall() {
		// Once someone holds the ball the chase ends; the non-forced SetAction avoids restarting
		// an AiStandby already at the front.
		if( BM.CheckBallState( BallManager.BallState.KEEP ) ){
			// ボールに向かって移動中にボールが取られたら待機に戻る
			SetAction( AiStandby, true, false );
		}else {
			// An infielder chases a ball inside its own infield. The exception is a player team
			// that is steering while its own character sent the ball out.
			if( IsInfield && FM.CheckInInfield( teamNo, BM.GetBallPos( true,false,true ) ) ){
				if( MCM.IsPlayer( teamNo ) && CAC.CM.IsMove( teamNo )
					&& Ball.GetTempOutChara() != null && Ball.GetTempOutChara().TeamNo == teamNo ){
					// プレイヤーチームでプレイヤーがキャラ操作中なら
				}else {
					RunTowardBall();
				}
			}
			else if( IsOutfield &&
				// ボールが自由でインフィールドに行く可能性があるとき
				( Ball.CheckPassBall( this )
				|| FM.CheckInOutfield( teamNo, BM.GetBallPos( true,false,true ), -BM.GetBallSize() ) ) ){

				// Left/right of the centre circle for the ball and for the character;
				// status_convertPosFlag uses local x instead, which stays consistent for the
				// mirrored team.
				bool access_posFlag = BM.GetBallPos( true, false, false ).x - FM.GetFieldData().CenterCircle.position.x > 0; //ボールの位置が左右どっちか
				bool status_posFlag = GetPos( false ).x - FM.GetFieldData().CenterCircle.position.x > 0; //自分の位置が左右どっちか
				bool status_convertPosFlag = GetPos( true ).x > 0; //自分の位置が左右どっちか 敵対処含めて
				bool ballPosOutCheck = FM.CheckInOutfieldSide( teamNo, BM.GetBallPos( true, false, false ) );
				bool playerPosOutCheck = FM.CheckInOutfieldSide( teamNo, GetPos( false ) );
				bool ballPosCenterCheck = FM.CheckInOutfieldCenter( teamNo, BM.GetBallPos( true, false, false ) );
				bool playerPosCenterCheck = FM.CheckInOutfieldCenter( teamNo, GetPos( false ) );

				// With the ball across the court, a character in a side zone runs to its own
				// corner, one standing where the ball's side zone is runs to the opposite corner,
				// and all others chase the ball.
				if( access_posFlag != status_posFlag ){	// 自分の位置取りがボールと逆の場合
					// 自分のポジションがコート外のサイド
					if( playerPosOutCheck ) {
						// ボールが左右反転してコート外から接近してくる
						// そうなるとボールに向かって走ると敵陣地に入ってしまうので
						// ボールには向かわない
						Vector3 fieldCornerPos = ( status_convertPosFlag )
							? FM.RightOutfieldCornerAnchor[ teamNo ].position
							: FM.LeftOutfieldCornerAnchor[ teamNo ].position ;
						RunTowardTarget( fieldCornerPos, RUN_SPEED );
					}
					// 自分のポジションが
					// 敵陣地内にいるとき
					else if( ballPosOutCheck ){
						// 自分の居場所が敵陣地内だった場合、すこしウロウロする。
						Vector3 fieldCornerPos = ( status_convertPosFlag )
							? FM.LeftOutfieldCornerAnchor[teamNo].position
							: FM.RightOutfieldCornerAnchor[teamNo].position ;
						RunTowardTarget( fieldCornerPos, RUN_SPEED );
					}
					else {
						RunTowardBall();
					}
				}
				else if( ( ballPosCenterCheck && playerPosOutCheck ) || ( ballPosOutCheck && playerPosCenterCheck ) ) {
					Vector3 fieldCornerPos = status_convertPosFlag
						? FM.RightOutfieldCornerAnchor[teamNo].position
						: FM.LeftOutfieldCornerAnchor[teamNo].position ;
					RunTowardTarget( fieldCornerPos, RUN_SPEED );
				}
				else {
					RunTowardBall();
				}
			}
			else {	// ボールを持ってない または向かっているときにボールが敵の物になっってるか
				// Leaving play, or losing the ball to the other team, returns to standby from the
				// next frame.
				SetAction( AiStandby, true, false );	// 次のフレームから待機行動に移るように
			}
		}
	}

	//*********************************************
	/**
	* ChangeFreezeState
	* @desc = 固まり状態に移行
	* @param = none
	*/
	//*********************************************
	protected void ChangeFreezeState( float _time ){
		// Freezing replaces any queued AI with AiFreeze.
		freezeTime = _time;
		actionState = ActionState.FREEZE;
		SetAction( AiFreeze, true, true );
	}

	//*********************************************
	/**
	* @name = AiFreeze
	* @desc = 固まりAI
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void AiFreeze(){
		// The slide speed falls with the remaining freeze: a super hit starts at 2 × 3.5 = 7 and
		// reaches 0 when the freeze ends.
		freezeTime -= Time.deltaTime;

		// 吹き飛ばし中に移動させ続ける
		float speed = isSuperPrevColBall ? HIT_BACK_SPEED_SUPER : HIT_BACK_SPEED;
		speed *= freezeTime;
		// Sets the whole velocity each frame, so vertical speed is zeroed and only the gravity
		// impulses pull the body down.
		rigid.velocity = prevColBallDir * speed;

		if( freezeTime <= 0 ){
			actionState = ActionState.STANDARD;
			ResetObjPosition();
			SetAction( AiStandby, true, true );
		}
	}

	//*********************************************
	/**
	* @name = AiPass
	* @desc = パスを出すAI
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void AiPass(){
		if( isSuperJumpMove ) return;

		// On the first call it finds the nearest passable teammate, with a random level 0–2 for
		// infielders and 0 for outfielders; if none is found it tries level 0 again, then switches
		// to AiAttack.
		if( FirstActionCall() ) {
			// とりあえず★0でだす
			targetCharacter = MCM.SearchNearestWhoCanPass( this,
			 (IsInfield)	? UnityEngine.Random.Range( 0, 3 ) : 0 );

			// The level-0 retry matters only when the first search used a random level above 0.
			if( targetCharacter == null ) {
				// ★3でだせるやついなかったらパス探索範囲を少し広げる
				targetCharacter = MCM.SearchNearestWhoCanPass( this, 0 );
				// ★1でもダメならシュートへ行く
				if( targetCharacter == null ) {
					SetAction( AiAttack, true, false );
					return;
				}
			}

			// The throw delay is set once, at the start of the action.
			throwDelayTime = CpuAi.GetThrowDelay( TeamNo );
		}

		// No approach or throw while the catch recovery is running.
		if( CheckActionState( ActionState.CATCH_SUCCESS ) ) return;

		// 移動してくる
		RunTowardTarget( targetCharacter.GetPos(), RUN_SPEED );

		// 移動　>> 完了後
		if( FM.CheckCharaGoodThrowPosition( this ) ) {

			// The delay counts down only once the position is good for throwing. With a delay of
			// 1.0, charging starts at 0.25 s left and the throw comes at 0.
			throwDelayTime -= Time.deltaTime;
			// シュートモーション
			if( throwDelayTime < AI_PASS_CHARGE_TIME ) Charge();
			// Snaps to face the target just before releasing.
			if( throwDelayTime < 0 ){
				this.transform.SetEulerAnglesY( CalcManager.Rot( targetCharacter.GetPos() - GetPos(),CalcManager.AXIS.Y ) );
				float passPower = CpuAi.GetPassPower( teamNo );
				MCM.ThrowBall( passPower, this, targetCharacter );
				SetAction( AiStandby, true, true );
			}
		}
	}

	//*********************************************
	/**
	* @name = AiAttack
	* @desc = シュートAI
	* @param = None
	* @Return = Non
	*/
	//*********************************************
	public void AiAttack(){
		if( isSuperJumpMove ) return;

		// Same search pattern as AiPass with attack targets; if none is found it falls back to
		// AiPass.
		if( FirstActionCall() ){
			// とりあえず★0でだす
			targetCharacter = MCM.SearchNearestWhoCanAttack( this, UnityEngine.Random.Range( 0, 3 ) );

			if( targetCharacter == null ) {
				// ★4でだせるやついなかったら探索範囲を少し広げる
				targetCharacter = MCM.SearchNearestWhoCanAttack( this, 0 );
				// ★1でもダメならパスへ行く
				if( targetCharacter == null ) {
					SetAction( AiPass, true, false );
					return;
				}
			}

			throwDelayTime = CpuAi.GetThrowDelay( TeamNo );
			// A super jump needs a CPU team, a full super gauge, the CPU's super-shot check and a
			// SUPER_JUMP_PER roll.
			isAiSuperJump = targetCharacter != null && MCM.IsPlayer( TeamNo ) == false
				&& MCM.IsSuperGaugeMax( TeamNo ) && MCM.CpuAi.CheckSuperShot( TeamNo )
				&& CalcManager.IsPerCheck( MCM.SUPER_JUMP_PER );
		}

		if( CheckActionState( ActionState.CATCH_SUCCESS ) ) return;

		// 移動してくる
		RunTowardTarget( targetCharacter.GetPos(), RUN_SPEED );

		// 移動　>> 完了後
		if( FM.CheckCharaGoodThrowPosition( this ) ) {
			throwDelayTime -= Time.deltaTime;
			// シュートモーション
			if( throwDelayTime < AI_ATTACK_CHARGE_TIME ) Charge();
			// A super jump starts 0.2 s early (0.5 − 0.3). With a delay of 1.0: charge below 0.5,
			// jump below 0.2, and the 0.3 s airtime releases the ball about 0.1 s after a plain
			// throw would.
			float addJumpTime = ( isAiSuperJump ) ? AI_ATTACK_CHARGE_TIME - JUMP_TIME_SHOOT : 0;
			if( throwDelayTime < addJumpTime ){
				this.transform.SetEulerAnglesY( CalcManager.Rot( targetCharacter.GetPos() - GetPos(),CalcManager.AXIS.Y ) );
				float shootPower = CpuAi.GetAttackPower( teamNo );
				if( isAiSuperJump ){
					// The action stays AiAttack but is blocked by isSuperJumpMove; the coroutine
					// switches to standby after throwing.
					SuperJumpMove( shootPower, targetCharacter );
				}else {
					MCM.ThrowBall( shootPower, this, targetCharacter );
					SetAction( AiStandby, true, true );
				}
			}

		}
	}

	//*********************************************
	/**
	* @name = AiSteal
	* @desc = スティールする際のAI
	* @param = None
	* @Return = None
	*/
	//*********************************************
	public void AiSteal() {
	}

	//*********************************************
	/**
	* @name = AiAirCatch
	* @desc = 宙に浮いているボールを受け取るときのAI
	* @param = None
	* @Return = None
	*/
	//*********************************************
	public void AiAirCatch() {
	}

	//*********************************************
	/**
	* @name = AiCatchPrev
	* @desc = ボールを受け取る直前のAI
	* @param = None
	* @Return = None
	*/
	//*********************************************
	public void AiCatchPrev() {
	}

	//*********************************************
	/**
	* @name = AiCatchSuccess
	* @desc = ボールが受け取った後のAI
	* @param = None
	* @Return = None
	*/
	//*********************************************
	public void AiCatchSuccess() {
	}

	/**
	* @name = RunTowardBall
	* @desc : ボールに向かって走る
	*/
	protected void RunTowardBall(){
		// Runs at the look target, which includes one frame of the ball's motion.
		Vector3 pos = GetLookBallPos();
		// For a ball in flight with no holder, it runs to where the ball will land rather than at
		// the ball itself.
		if( Ball.IsBound == false && MCM.GetHaveBallChara() == null ){
			// 自由に動いてるのに敵キャラがボールに向かっていくとき一度バウンドしてから取るように補正
			pos = BM.GetBallThrowFallPos();
		}
		// Slows within 1 unit, because speed is the distance capped at RUN_SPEED.
		Move(
			(pos - GetPos()).normalized,
			( Mathf.Min( CalcManager.Length( pos, GetPos() ), RUN_SPEED ) ),	// 移動速度
			1.0f	// 倍率(最小速度と最大値を再設定)
		,true);
	}

	/**
	* @name = RunTowardTarget
	* @desc : 対象に向かって走る
	* @param = none
	* @return 目標到達したかどうか
	*/
	protected bool RunTowardTarget( Vector3 _pos, float _maxSpeed, float _speedMag = 1 ){
		// True means arrived within 0.1; it returns false while still moving.
		if( CalcManager.Length( _pos, GetPos() ) > STOP_CHECK_DISTANCE ){
			Move(
				(_pos - GetPos()).normalized,
				( Mathf.Min( CalcManager.Length( _pos, GetPos() ), _maxSpeed ) ),	// 移動速度
				_speedMag	// 倍率(最小速度と最大値を再設定)
			,true);
			return false;
		}
		return true;
	}

	/**
	* @name = RunTargetCertainTime
	* @desc : ある程度の時間，対象に向かって走る
	* @param _pos 目標座標
	* @param _time 走る時間
	* @param _moveSpeed 移動速度
	* @return 目標走る時間が過ぎたかどうか
	*/
	protected bool RunTargetCertainTime( Vector3 _pos, float _time, float _moveSpeed ){
		// True while within the time limit. When the time is up it resets the timer and returns
		// false, so the next call starts a new run period.
		runTime += Time.deltaTime;
		if( runTime <= _time ){
			Move(
				(_pos - GetPos()).normalized,
				_moveSpeed,
				1.0f	// 倍率(最小速度と最大値を再設定)
			,true);
			return true;
		}
		// Reset so the next period starts from zero.
		runTime = 0;
		return false;
	}
	
	// ボールが前にあるか
	protected bool CheckBallFront( Vector3 _dir, float _checkDistance ){
		// Temporarily moves its own body to NoHit so the cast ignores itself, and restores the
		// saved layer on every return path.
		int layer = obj.gameObject.layer;
		// The layer change is made directly on obj and undone before returning.
		SettingLayer( "NoHit" );
		if( Physics.SphereCast( this.transform.position, GetCharaBodySize() * 0.5f, _dir, out raycastHit, _checkDistance,
			LayerMask.GetMask( new string[] { "Character", "Keeper", "InvisibleChara", "Ball" } ) ) ){
			obj.gameObject.layer = layer;
			// True only if the first thing hit is the ball; a character in front blocks it.
			if( raycastHit.collider.tag == "Ball" ){
				return true;
			}
			return false;
		}
		obj.gameObject.layer = layer;
		return false;
	}
	// キャラがいるか
	protected bool CheckCharacterFront( Vector3 _dir, float _checkDistance,bool _avoidBall = false ){
		int layer = obj.gameObject.layer;
		SettingLayer( "NoHit" );
		// Wider radius (0.75 body sizes) than the ball cast. True only if the first hit is tagged
		// Character, and that character is stored in frontCharacter.
		if( Physics.SphereCast( this.transform.position, GetCharaBodySize() * 0.75f, _dir, out raycastHit, _checkDistance,
			LayerMask.GetMask( new string[] { "Character", "Keeper", "InvisibleChara" } ) ) ){
			obj.gameObject.layer = layer;
			// Keeper or invisible hits block the cast but return false.
			if( raycastHit.collider.tag == "Character" ){
				frontCharacter = MCM.GetChara( raycastHit.collider.gameObject );
				return true;
			}
			return false;
		}
		obj.gameObject.layer = layer;
		return false;
	}

	// ゴールが前にあるか・・・コリジョンがボールか何も通ってないレイで判定
	protected bool CheckFrontGoal( Vector3 _dir, float _checkDistance ){
		int layer = obj.gameObject.layer;
		SettingLayer( "NoHit" );
		if( Physics.Raycast( this.transform.position, _dir, out raycastHit, _checkDistance,
			LayerMask.GetMask( new string[] { "Goal" } ) ) ){
			obj.gameObject.layer = layer;

			return false;
		}
		obj.gameObject.layer = layer;
		return false;
	}

	//*********************************************
	/**
	* CheckOpenShootCourse
	* @desc	= フリーなシュートコースかどうかチェック
	*/
	//*********************************************
	protected bool CheckOpenShootCourse(){
		Vector3 goalPos = OpponentGoal.position;
		if( CheckCharacterFront( goalPos - GetPos(),( goalPos - GetPos() ).magnitude ) == false ){
			return true;
		}
		return true;
	}
	
	//*********************************************
	/**
	* CheckGoalDefenseOnlyOne
	* @desc	= 相手の守りがキーパー含めて2人しかいないかどうかチェック
	*/
	//*********************************************
	protected bool CheckGoalDefenseOnlyOne(){
		// Counts opponents in list order until one is farther from its own goal than this
		// character is from that goal; true when at most 2 came first.
		int cnt = 0;
		for( int i = 0; i < MCM.CharaList[opponentTeamNo].charas.Length; i ++ ){
			// The loop stops at the first opponent that is not in front, so the count depends on
			// the list order.
			if( MCM.GetDistanceFromMyGoal( opponentTeamNo,i ) >= MCM.GetDistanceFromOpponentGoal( teamNo,charaNo ) ){
				break;
			}
			cnt ++ ;
		}
		return cnt <= 2;
	}

	//*********************************************
	/**
	* CheckInCenteringArea
	* @desc	= センタリングに対して自分が走りこむ必要がある位置かどうか
	* @param	none
	*/
	//*********************************************
	protected bool CheckInCenteringArea(){
		return false;
	}
	
	//*********************************************
	/**
	* @name = CheckChangeTargetPos
	* @desc : 障害物が目標地面にあった場合移動している場合，避ける
	* @param = 
	* 			_movePos 動かそうとしてる座標
	* 			_endPos 目的座標
	* 			_avoidBall ボールでも避ける判定するかどうか
	*/
	//*********************************************
	protected bool CheckChangeTargetPos( ref Vector3 _movePos, Vector3 _endPos, bool _avoidBall = false ){
		//ある程度の半径でひとが目的地の間にいるかどうかチェック
		Vector3 moveTargetChangeCalcPos	= _movePos - GetPos();

		// チェック座標がどこにあるかデバックで確認したいとき
		if( debugShowData.moveTargetPos ){
			Debug.DrawRay( GetPos(), moveTargetChangeCalcPos, Color.black, moveTargetChangeCalcPos.magnitude );
		}

		// 方向にキャラクターがいる && 移動距離が急に短くならない
        if( CheckCharacterFront( moveTargetChangeCalcPos, Mathf.Max( moveTargetChangeCalcPos.magnitude, GetCharaBodySize() * 3 ),_avoidBall ) ){
			// 重要 目標の移動ポイントにキャラクターがいたら
			// 距離が近ければ大きく回避するように移動
			float length = CalcManager.Length( frontCharacter.GetPos(),GetPos() );
			// ただのコーン走り避けだとうまく避けられないときがあったので
			// ここを100％実現ができる球を避けるように設定
			Vector3 frontCharMovie = CalcManager.PosRotation2D( frontCharacter.GetMoveVec()
				, Vector3.zero, CalcManager.Rot( GetMoveVec(),CalcManager.AXIS.Y ) , CalcManager.AXIS.Y );

			//ある程度速度を持っている場合はめっちゃ大きめで回転上方向を決める
 			if( frontCharacter.GetMoveVec().magnitude >= 0.1f ){
				// A moving obstacle: its motion is rotated into this character's heading to find
				// its side. If it is on the right, this character turns −90° when within 3 body
				// sizes, otherwise −15°; on the left the turns mirror.
				if( frontCharMovie.x  > 0 ){	// 右側
					if( length <= GetCharaBodySize() * 3 ){
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, -90f, CalcManager.AXIS.Y );
					}
					else {
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, -AVOID_ROT, CalcManager.AXIS.Y );
					}
				}
				else {					// 左側
					if( length <= GetCharaBodySize() * 3 ){
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y );
					}
					else {
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, AVOID_ROT, CalcManager.AXIS.Y );
					}
				}
			}
			else {
				// A still obstacle: its side comes from its local x, with a tighter 1.5 body-size
				// threshold for the sharp 90° turn.
				if( ConvertLocalPos( frontCharacter.GetPos() ).x > 0 ){	// 右側
					if( length <= GetCharaBodySize() * 1.5f ){
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, -90f, CalcManager.AXIS.Y );
					}
					else {
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, -AVOID_ROT, CalcManager.AXIS.Y );
					}
				}
				else {					// 左側
					if( length <= GetCharaBodySize() * 1.5f ){
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y );
					}
					else {
						moveTargetChangeCalcPos
							= CalcManager.PosRotation2D( moveTargetChangeCalcPos, CalcManager.mVector3Zero, AVOID_ROT, CalcManager.AXIS.Y );
					}
				}
			}

			// The detour point sits at half the turned offset: a target 4 ahead turned 15° gives a
			// point 2 units out at 15° off.
			_movePos = GetPos() + moveTargetChangeCalcPos.normalized * moveTargetChangeCalcPos.magnitude * 0.5f;

			return true;
		}
		return false;
	}

	/**
	* CheckAir
	* @desc	= キャラが宙に浮いているかどうか
	* @param	none
	*/
	public bool CheckAir(){
		// ちょっと余裕を持ってを確認
		return GetPos( true ).y >= GetCharaHeight() * 0.15f;
	}
	
	//*********************************************
	/**
	* LookForward
	* @desc	= 敵陣を向く
	*/
	//*********************************************
	protected void LookForward(){

		// Team 0 faces +z (0°) and team 1 faces 180°.
		if( teamNo == 0 ){
			rigid.MoveRotation( Quaternion.Euler( 0, 0, 0 ) );
		} else {
			rigid.MoveRotation( Quaternion.Euler( 0, 180, 0 ) );
		}

	}
	//*********************************************
	/**
	* LookCursorDir
	* @desc	= カーソルの向く方向に顔を向ける
	*/
	//*********************************************
	protected void LookCursorDir(){
		// Temporarily makes the cursor a sibling, then a parent, so zeroing local yaw copies the
		// cursor's yaw onto the character; the reparenting order must stay as is.
		MCM.GetCursor( teamNo ).transform.parent = this.transform.parent;
		// After this the character inherits the cursor's rotation.
		this.transform.parent = MCM.GetCursor( teamNo ).transform;

		this.transform.SetLocalEulerAnglesY(0);
		// Back to its original parent, keeping the copied world yaw.
		this.transform.parent = MCM.GetCursor( teamNo ).transform.parent;

		this.transform.SetLocalScale( 1f, 1f, 1f );
		// The cursor goes back under the character with zero local yaw and unit scale, so it
		// points along the new facing.
		MCM.GetCursor( teamNo ).transform.parent = this.transform;

		MCM.GetCursor( teamNo ).transform.SetLocalEulerAnglesY(0);
		MCM.GetCursor( teamNo ).transform.SetLocalScale( 1f, 1f, 1f );
	}

	//ボールの向きを見る
	protected void LookBall( bool _immediate = false,bool _ballPosUpdate = false ){
		// Passing true refreshes the target from the ball's current position and motion first.
		if( _ballPosUpdate ){
			// ボールベクトルまで考慮
			lookBallPos = BM.GetBallPos(true, false, false) + Ball.GetMoveVec(false);
		}

		rot.x = 0;
		// Yaw toward the look target; like MoveRot, it turns immediately or by Lerp at 20 ×
		// deltaTime.
		rot.y = CalcManager.Rot( GetLookBallPos( ) - GetPos(),CalcManager.AXIS.Y );
		rot.z = 0;


		if( _immediate ){
			rigid.MoveRotation( Quaternion.Euler( rot ) );

		}
		else {
			rigid.MoveRotation(
			Quaternion.Lerp( 	this.transform.rotation,
								Quaternion.Euler( rot ), 20.0f * Time.deltaTime )
		);
		}
	}

	//見てる座標を取得する
	public Vector3 GetLookBallPos() { return lookBallPos; }

	/**
	* DistanceBallFrom
	* @desc	= ボールからの距離
	**/
	public float DistanceBallFrom{
		get { return MCM.GetDistanceFromBall( teamNo, charaNo ); }
	}

	/**
	* CheckAiAction
	* @desc	= 指定のアクションをしているか調べる
	* @param	_action		指定するアクション関数
	*/
	public bool CheckAiAction( AiActionMethod _action, int _index = 0 ){
		// _index must be below the list's Count; the default checks the front action.
		return ( aiActionMethod.Count > 0 && _action == aiActionMethod[_index] );
	}
	//*********************************************
	/**
	* ShowCharacter
	* @desc	= 表示する
	*/
	//*********************************************
	public void ShowCharacter( bool _show = true ){
		bodyParts.bodyAnchor.SetActive( _show );
		shadow.gameObject.SetActive( _show );
	}
	//*********************************************
	/**
	* SettingLayer
	* @desc	= レイヤーを設定
	* @param _layer 変更レイヤー
	*/
	//*********************************************
	public void SettingLayer( string _layer ){
		// Changes only the body child's layer, not the root or other children.
		obj.gameObject.layer = GameDataParams.ConvertLayerNo( _layer );
	}

	protected MainCharacterManager MCM
	{
		// MCM is the MainCharacterManager singleton; FM, BM and Ball below resolve the same way,
		// Ball through the ball manager each time.
		get { return SingletonCustom<MainCharacterManager>.Instance; }
	}
	protected CpuArtificialIntelligence CpuAi
	{
		get { return MCM.CpuAi; }
	}
	protected FieldManager FM
	{
		get { return SingletonCustom<FieldManager>.Instance; }
	}
	protected BallManager BM
	{
		get { return SingletonCustom<BallManager>.Instance; }
	}
	protected BallScript Ball
	{
		// Resolved on every access, never cached.
		get { return SingletonCustom<BallManager>.Instance.GetBall(); }
	}

	/// <summary>
	/// rendererList must follow BodyPartsList order, since Parts indexes it by enum value; each
	/// part's Transform is its renderer's.
	/// </summary>
	[System.Serializable]
	// 体のパーツ Transform
	public struct BodyParts  {
        [SerializeField,Header("体アンカー")]
		public GameObject bodyAnchor;

        
		public MeshRenderer[] rendererList;
		public MeshFilter[] filterList;
        
		public Transform Parts( BodyPartsList _parts ){
			return rendererList[ (int) _parts ].transform;
		}
		public Transform Parts( int _parts ){
			return rendererList[ _parts ].transform;
		}
	}

	/// <summary>
	/// Indices into BodyParts.rendererList; JumpBall uses 3 and 5 directly.
	/// </summary>
	public enum BodyPartsList {
		HEAD = 0,
		BODY,
		HIP,
		SHOULDER_L,
		SHOULDER_R,
		ARM_L,
		ARM_R,
		LEG_L,
		LEG_R,
	}

	public struct	CharaParam{
		public int offence;
		public int defense;
		public int speed;
		public int stamina;
	}

	#region Debug
	// デバッグ表示設定
	[Header("AI行動")]
	public string debugActionState;			// AIの行動状態確認
	
	[System.Serializable]
	public struct DebguShowData{
        public DebguShowData( bool _positionStopCheck ,bool _deffenceArea ,bool _coverArea ,bool _ballNearDistance ,bool _personalSpace ,bool _moveTargetPos ,bool _spacePos) {
            this.positionStopCheck = _positionStopCheck;
            this.deffenceArea = _deffenceArea;
            this.coverArea = _coverArea;
            this.ballNearDistance = _ballNearDistance;
            this.personalSpace = _personalSpace;
            this.moveTargetPos = _moveTargetPos;
            this.spacePos = _spacePos;
        }
        
		public bool positionStopCheck;
		public bool deffenceArea;
		public bool coverArea;
		public bool ballNearDistance;
		public bool personalSpace;
		public bool moveTargetPos;
		public bool spacePos;

	}
	/// <summary>
	/// All debug overlays are off by default.
	/// </summary>
	public DebguShowData debugShowData = new DebguShowData( false, false, false, false, false, false, false );	// デバッグ表示データ

	/**
	* UpdateDebugActionState
	* @desc	= アクション情報を更新
	*/
	protected void UpdateDebugActionState(){
		// Shows the running action's method name in the inspector, or a team and number message
		// when none is set.
		if( aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[ aiActionMethod.Count - 1 ] != null ){
			debugActionState = ( aiActionMethod[ aiActionMethod.Count - 1 ].Method.Name );
		}else {
			debugActionState = $"行動が設定されていません : チーム {teamNo} : No.{charaNo}";
		}
	}

	private void OnDrawGizmos() {
		if( rigid == null ) return;
		// キャラクタの移動ポイントを表示
		if( debugShowData.moveTargetPos && movePoslist.Count > 0 ){
			for( int i = 0; i < movePoslist.Count; i ++ ){
				// Waypoints shade from black at index 0 toward white at the newest; with four
				// points the greys are 0, 0.25, 0.5 and 0.75.
				Gizmos.color = new Color(
					1f / movePoslist.Count * i,
					1f / movePoslist.Count * i,
					1f / movePoslist.Count * i );
				Gizmos.DrawWireSphere( movePoslist[ i ], 0.5f );
			}
		}

		// キャラクタのパーソナルスペースデバック
		if( debugShowData.personalSpace ){
			Gizmos.color = ColorPalet.green;
			Gizmos.DrawWireSphere( shootTarget,PERSONAL_SPACE_IN );
		}

		// キャラクタのパーソナルスペースデバック
		if( debugShowData.personalSpace ){
			Gizmos.color = ColorPalet.yellow;
			Gizmos.DrawWireSphere( this.transform.position,PERSONAL_SPACE_IN );
		}
	}
	#endregion
}
