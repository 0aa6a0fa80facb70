/*
 * Builds, drives and queries the two eight-character teams of a ball game played by players or
 * CPU. Init, or TutorialInit, creates the characters, and after that UpdateMethod must run every
 * frame: it runs the AI, reads player input through PlayerOperation and refreshes cursors and the
 * infield formation. Catch, throw and throw-in methods keep three pieces of shared state in step
 * with the ball state: the current holder (haveBallChara), the previous holder (haveBallCharaPrev)
 * and the character each team controls (controlChara). The many Search and Check helpers answer
 * other components' questions from that state and from metaAi's ball-distance ordering. Per-team
 * arrays are indexed by team number 0 or 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メインのキャラクター管理
/// </summary>
public class MainCharacterManager : SingletonCustom<MainCharacterManager>
{
    //キャラクタリスト構造体
    public struct CharacterList
    {
        /// <summary>
        /// Init fills this with exactly 8 characters per team: slots 0 to 5 start infield
        /// (PositionState.IN) and slots 6 and 7 start outfield. GetJumpBallJumper and other lookups
        /// index this array by CharaNo, so a slot index must match the character number it was
        /// initialised with.
        /// </summary>
        public CharacterScript[] charas;//キャラセット
    }

    //変数定義
    private CharacterScript haveBallCharaPrev;//ボール所持キャラ直前
    /// <summary>
    /// Null whenever nobody is holding the ball, for example after a throw, a throw-in or a reset.
    /// </summary>
    private CharacterScript haveBallChara;//ボール所持キャラ
    /// <summary>
    /// Overwritten on every ThrowBall and ThrowBallSuper call, even with null. CheckTargetChara
    /// compares against it.
    /// </summary>
    private CharacterScript targetChara;//ボール触れ許可キャラ

    /// <summary>
    /// Static, so the value is shared by all instances and survives a new instance. Index 0 doubles
    /// as the inverse of watching mode. Index 1 is recomputed in Init and forced in TutorialInit.
    /// </summary>
    private static bool[] isPlayer = new bool[2] { true, false };//プレイヤー操作のチームどちらかはプレイヤーかどうか

    /// <summary>
    /// Stays null until Init or TutorialInit runs, so every method that walks the teams must be
    /// called after one of them.
    /// </summary>
    private CharacterList[] charaList;//キャラセット
    /// <summary>
    /// One cursor per team, assigned in the inspector. UpdateMethod indexes controlChara with the
    /// same counter, so the array must not hold more than two entries.
    /// </summary>
    [SerializeField, Header("カーソル")]
    private CharacterCursor[] cursor = null;
    /// <summary>
    /// One pass-target circle per team, indexed by team number. ShowPassCircle switches its
    /// GameObject on and off.
    /// </summary>
    [SerializeField, Header("パス先サークル")]
    private CharacterCursor[] passCircle = null;

    /// <summary>
    /// Applied in CheckInRestrictedArea only to a team's control character while that team is
    /// auto-controlled. For example, an area of size 2.0 grows to 3.0.
    /// </summary>
    private float PLAYER_RESTRICTED_AREA_MAG = 1.5f;//プレイヤー操作時、ボール保持無キャラの制限エリア拡張
    /// <summary>
    /// Half-width in degrees around the thrower's facing. An opponent within ±35° is a shot
    /// candidate in SearchThrowTarget, and SearchAllyPassed uses the same width for teammates.
    /// </summary>
    private float SHOOT_TARGET_ANGLE_RANGE = 35.0f;//シュート対象にするときの角度範囲
    /// <summary>
    /// Half-width in degrees for teammates in SearchThrowTarget. A receiver must be within ±25° of
    /// the thrower's facing.
    /// </summary>
    private float PASS_TARGET_ANGLE_RANGE = 25.0f;//パス対象にするときの角度範囲

    /// <summary>
    /// The character each team's input and cursor follow. It stays null until ChangeControlChara or
    /// SetControlChara sets it.
    /// </summary>
    private CharacterScript[] controlChara = new CharacterScript[2];
    /// <summary>
    /// Shared scratch list that each search method clears before filling, so two searches cannot
    /// run interleaved over it.
    /// </summary>
    private List<CharacterScript> charaListTemp = new List<CharacterScript>();

    //シュート関係の時間設定
    private float SHOOT_NEED_TIME = 0.75f;//(s)シュートに必要な長押し時間

    //キャッチ関係の成功時間設定
    private float CATCH_SUCCESS_TIME = 0.4f;//(s)キャッチ成功とみなす関与時間
    /// <summary>
    /// Shorter window used in the catch checks when the ball is a super shot.
    /// </summary>
    private float CATCH_SUCCESS_TIME_SUPER = 0.2f;//(s)キャッチ成功とみなす関与時間
    /// <summary>
    /// Window for CheckBallCatchNice. The super-shot window below is a quarter of it (0.05 s).
    /// </summary>
    private float CATCH_NICE_TIME = 0.2f;//(s)ナイスキャッチとみなす関与時間
    private float CATCH_NICE_TIME_SUPER = 0.05f;//(s)ナイスキャッチとみなす関与時間
    /// <summary>
    /// A catch check fails if this window holds more than one touch, so tapping twice within 0.7 s
    /// fails even though a touch falls in the success window.
    /// </summary>
    private float CATCH_CONTINUE_TIME = 0.7f;//(s)この時間内の関与があった場合、ボールを持ったとはみなない関与時間
    /// <summary>
    /// CheckBallBoundUp adds LATE_CATCH_SUCCESS_TIME to this value, giving a 1.2 s window, or 0.5 +
    /// 0.1 = 0.6 s for a super shot.
    /// </summary>
    private float CATCH_BOUND_UP_TIME = 1.0f;//(s)ボールの跳ね返りとみなす関与時間
    private float CATCH_BOUND_UP_TIME_SUPER = 0.5f;//(s)ボールの跳ね返りとみなす関与時間
    /// <summary>
    /// GetLateCatchSuccessTime also returns this value, choosing between it and the super version.
    /// </summary>
    private float LATE_CATCH_SUCCESS_TIME = 0.2f;//(s)遅く触ってしまった場合の、罰ゲージ溜まり猶予
    private float LATE_CATCH_SUCCESS_TIME_SUPER = 0.1f;//(s)遅く触ってしまった場合の、罰ゲージ溜まり猶予
    /// <summary>
    /// In PlayerOperation a tap throws only once Time.time - attackCatchTime exceeds this many
    /// seconds.
    /// </summary>
    private float CATCH_SHOOT_INTERVAL = 0.5f;//(s)キャッチ後、シュートできるまでのインターバル

    /// <summary>
    /// Starts at -10 so that the CATCH_SHOOT_INTERVAL check passes from the first frame.
    /// SuccessEnemyBallCatch sets it.
    /// </summary>
    private float attackCatchTime = -10.0f;//(s)攻撃時のキャッチ時間

    /// <summary>
    /// PlayerOperation doubles the gauge fill rate when the press started less than this many
    /// seconds after passCatchTime.
    /// </summary>
    private float PASS_BOOST_TIME = 1.0f;//(s)パス時のパスブースト時間
    /// <summary>
    /// Multiplier on the hold time during the boost window. For example, a 0.3 s hold gives min(0.3
    /// * 2 / 0.75, 1) = 0.8 instead of 0.4.
    /// </summary>
    private float PASS_BOOST_SPEED = 2.0f;//パス時のパスブーストスピード
    /// <summary>
    /// Starts at -10, so Time.time - passCatchTime - tapTime is at least 10 until the first pass
    /// catch, and no boost applies before it.
    /// </summary>
    private float passCatchTime = -10.0f;//(s)パスをした時のキャッチ時間
    /// <summary>
    /// Per-team countdown loaded by RecoveryStartSetting. It is consumed only inside
    /// CheckCanRunTowardBall.
    /// </summary>
    private float[] recoveryDelayTime = new float[2]; //復帰までのディレイ

    //スーパーゲージ
    [SerializeField, Header("スーパーゲージ")]
    private SuperGauge[] superGauge = null;
    /// <summary>
    /// Added to the catching team's gauge by SuccessEnemyBallCatch (0.1 normal, 0.3 nice) and by
    /// SuccessPassBallCatch (0.025).
    /// </summary>
    private float GAUGE_CATCH_ADD_VALUE = 0.1f;//キャッチした時のスーパーゲージ上昇値
    private float GAUGE_NICE_CATCH_ADD_VALUE = 0.3f;//ナイスキャッチした時のスーパーゲージ上昇値
    private float GAUGE_PASS_ADD_VALUE = 0.025f;//パスの時のスーパーゲージ上昇値
    public float GAUGE_OUT_ADD_VALUE = 0.2f;//キャッチ失敗時のスーパーゲージ上昇値
    public float GAUGE_SAFE_ADD_VALUE = 0.2f;//キャッチ時の上昇値に追加

    /// <summary>
    /// ChangeCursor sets the team's entry to 1.0 s, and UpdateMethod subtracts deltaTime from it
    /// every frame with no lower bound.
    /// </summary>
    private float[] controlChangeInterval = new float[2];//コントロールチェンジのインターバル
    /// <summary>
    /// Zero for player teams and cpuAi.GetTurnOverDelay for CPU teams. It is the wait before each
    /// formation change from UpdateInfieldFormation takes effect.
    /// </summary>
    private float[] formationUpdateDelayTime = new float[2];//フォーメーションアップデートのおくれ

    private MetaArtificialIntelligence metaAi = new MetaArtificialIntelligence();//汎用AI
    private CpuArtificialIntelligence cpuAi = new CpuArtificialIntelligence();//CPU用AI

    /// <summary>
    /// Passed to CalcManager.IsPerCheck when PlayerOperation takes the super-shot branch. That
    /// check chooses between SuperJumpMove and an immediate ThrowBallSuper.
    /// </summary>
    public int SUPER_JUMP_PER = 50;//スーパージャンプをさせるパーセント

    /// <summary>
    /// True while the player's control character is being moved by AI instead of input.
    /// CheckInRestrictedArea enlarges the area for that character while it is true.
    /// </summary>
    private bool[] isPlayerAutoControl = new bool[2];//プレイヤーの自動制御中かどうか

    //プロパティ
    public CharacterList[] CharaList { get { return charaList; } }
    /// <summary>
    /// Watching mode is stored as the inverse of isPlayer[0]. Init turns it back off for the modes
    /// it lists.
    /// </summary>
    public static bool IsGameWatchingMode() { return !isPlayer[0]; }
    public static void SetGameWatchingMode(bool _flg) { isPlayer[0] = !_flg; }
    /// <summary>
    /// Exposes the shared AI objects so that characters and other components read the same distance
    /// and restricted-area data this class uses.
    /// </summary>
    public MetaArtificialIntelligence MetaAi { get { return metaAi; } }
    public CpuArtificialIntelligence CpuAi { get { return cpuAi; } }
    public SuperGauge[] SuperGaugeList { get { return superGauge; } }

    /// <summary>
    /// 制御キャラの初期化
    /// </summary>
    public void Init()
    {
        //チーム差し替え
        SingletonCustom<UniformListManager>.Instance.ChangeEnemyUniformTournament();

        //プレイヤー操作が設定されていなかったら(ウォッチモードなど)設定する
        if (!isPlayer[0])
        {
            // Runs only when team 0 is not player-controlled. In MULTI, NETWORK, MINI_GAME and
            // TOURNAMENT modes team 0 is forced back to player control, and in any other mode
            // watching mode persists.
            switch (GameSaveData.GetSelectMainGameMode())
            {
                case GameSaveData.MainGameMode.MULTI:
                case GameSaveData.MainGameMode.NETWORK:
                case GameSaveData.MainGameMode.MINI_GAME:
                case GameSaveData.MainGameMode.TOURNAMENT:
                    isPlayer[0] = true;
                    break;
            }
        }

        //2,3人対戦なら制御キャラ設定
        isPlayer[1] = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

        // cpuAi.Init runs before the loop below because that loop reads GetTurnOverDelay from it.
        cpuAi.Init();

        //AIのディレイ初期化
        for(int i = 0; i < isPlayer.Length; i++)
        {
            // Debug.Log outputs each team's player flag during setup.
            Debug.Log(i + " : " + isPlayer[i]);
            // A player team reacts without delay, and a CPU team's formation updates lag by its
            // turnover delay.
            formationUpdateDelayTime[i] = IsPlayer(i) ? 0.0f : cpuAi.GetTurnOverDelay(i);
        }

        //キャラ配列のメモリ確保
        charaList = new CharacterList[2];
        //キャラ配列の確保
        for (int i = 0; i < charaList.Length; i++)
        {
            // The team size is fixed at 8 here, and SearchThrowIn and CheckPickUpBallNearest also
            // loop to a literal 8.
            charaList[i].charas = new CharacterScript[8];

            for(int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Each character is instantiated from the "Character" resource at this manager's
                // position and parented under its team anchor. If the loaded asset is not a
                // GameObject, the as-cast yields null and the GetComponent call throws.
                charaList[i].charas[j] = (Instantiate(Resources.Load("Character"), transform.position, Quaternion.identity, CAC.FM.TeamAnchor[i]) as GameObject).GetComponent<CharacterScript>();

                //初期化
                if (j < 6)
                {
                    // Infield slots use their slot index as both character number and formation
                    // index.
                    charaList[i].charas[j].Init(i, j, j, CAC.FM.GetFormationAnchor(i, j), CharacterScript.PositionState.IN);
                }
                else
                {
                    // Outfield slots restart formation numbering at 0. For example, slot 6 gets
                    // formation 0 and anchor GetOutfieldFormationAnchor(i, 0, 2), and slot 7 gets
                    // formation 1.
                    charaList[i].charas[j].Init(i, j, j - 6, CAC.FM.GetOutfieldFormationAnchor(i, j - 6, 2), CharacterScript.PositionState.OUT);
                }
            }
        }

        // metaAi.Init runs only after both teams exist.
        metaAi.Init();

        // Every gauge is initialised, including any extra inspector entries beyond two.
        for(int i = 0; i < superGauge.Length; i++)
        {
            superGauge[i].Init();
        }
    }

    /// <summary>
    /// 試合開始の設定
    /// </summary>
    public void SettingGameStart()
    {
        // Debug.Log marks the start of the match setup.
        Debug.Log("試合開始設定");


        //持っているキャラの制御をなくす
        ResetHaveBallChara();

        //制御キャラの切り替え
        ChangeControlChara(0, charaList[0].charas[0]);
        // Slot 0 of each team takes control and is made the jumper below. If that character is
        // already controlled, ChangeControlChara returns early and the cursor gauge is not reset.
        ChangeControlChara(1, charaList[1].charas[0]);

        //ボールの状態変化
        CAC.BM.SetBallState(BallManager.BallState.JUMP_BALL);
        //ボールの位置を戻す
        CAC.BM.GetBall().ResetPos();

        //キャラクタのニュートラルポジション設定
        for (int i = 0; i < charaList.Length; i++)
        {
            for(int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Every character, infield and outfield, is moved to its jump-ball position for
                // its team and slot.
                charaList[i].charas[j].SettingGameStartPos(CAC.FM.GetJumpBallPos(i, j));

                //AI状態セット
                if (j == 0)
                {
                    // Only slot 0 jumps, and every other character waits with the standby AI and
                    // state.
                    charaList[i].charas[j].SetAction(charaList[i].charas[j].AiJumpBallJumper, true);
                    charaList[i].charas[j].SetActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER);
                }
                else
                {
                    charaList[i].charas[j].SetAction(charaList[i].charas[j].AiJumpBallStandby, true);
                    charaList[i].charas[j].SetActionState(CharacterScript.ActionState.JUMP_BALL_STANDBY);
                }
            }
        }

        // The holder was just reset to null, so SetArrowPos receives false for both teams unless a
        // control character is null.
        for (int i = 0; i < controlChara.Length; i++)
        {
            if (controlChara[i])
            {
                // The arrow position depends on whether the controlled character holds the ball.
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
            }
        }
    }

    /// <summary>
    /// ハーフタイムのジャンプボール
    /// </summary>
    public void SettingHalfJumpBallPos()
    {
        // The jumpers are each team's infield character with the lowest FormationNo, so each team
        // needs at least one infield character or GetJumpBallJumper returns null.
        CharacterScript[] jumper = { GetJumpBallJumper(0), GetJumpBallJumper(1) };
        // Only the two jumpers go to the jump-ball spot, while everyone else takes their formation
        // position below.
        jumper[0].SettingHalfStartPos(CAC.FM.GetJumpBallPos(0, 0));
        jumper[1].SettingHalfStartPos(CAC.FM.GetJumpBallPos(1, 0));

        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Jumpers are recognised by TeamNo and CharaNo rather than by reference, and both
                // are skipped.
                if (charaList[i].charas[j].TeamNo == jumper[0].TeamNo && charaList[i].charas[j].CharaNo == jumper[0].CharaNo)
                {
                    continue;
                }
                if (charaList[i].charas[j].TeamNo == jumper[1].TeamNo && charaList[i].charas[j].CharaNo == jumper[1].CharaNo)
                {
                    continue;
                }

                // Non-jumpers, from both teams, take their formation position with the three
                // GetFormationPos flags as given.
                charaList[i].charas[j].SettingHalfStartPos(charaList[i].charas[j].GetFormationPos(false, true, true));
            }
        }
    }

    /// <summary>
    /// 次のセットの開始位置設定
    /// </summary>
    public void SettingNextSetStartPos()
    {
        //持っているキャラの制御をなくす
        ResetHaveBallChara();

        //ボールの状態変化
        CAC.BM.SetBallState(BallManager.BallState.JUMP_BALL);
        //ボールの位置を戻す
        CAC.BM.GetBall().ResetPos();

        //キャラクタのニュートラルポジション設定
        for (int i = 0; i < charaList.Length; i++)
        {
            // Unlike SettingGameStart, this only repositions the characters. Jumpers and AI
            // actions are assigned later by SettingNextSetJumpBall.
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                //すべてを待機でリセット
                charaList[i].charas[j].ForceEndMovePos();
                // ForceEndMovePos is called on each character before it is placed at its standby
                // position.
                charaList[i].charas[j].SettingStartStandbyPos();
            }
        }
    }

    /// <summary>
    /// 次のセットでのジャンプボール設定
    /// </summary>
    public void SettingNextSetJumpBall()
    {
        // The jumpers are chosen again by lowest infield FormationNo, which may differ from slot 0
        // once players have moved between infield and outfield.
        CharacterScript[] jumper = { GetJumpBallJumper(0), GetJumpBallJumper(1) };

        //制御キャラを切り替え
        ChangeControlChara(0, jumper[0]);
        // Control follows the jumpers, and ChangeControlChara skips a team whose control character
        // already has that CharaNo.
        ChangeControlChara(1, jumper[1]);

        // Both jumpers get the jumper AI and state, whatever their slot.
        jumper[0].SetAction(jumper[0].AiJumpBallJumper, true);
        jumper[0].SetActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER);

        // Team 1's jumper receives the same jumper AI and state as team 0's.
        jumper[1].SetAction(jumper[1].AiJumpBallJumper, true);
        jumper[1].SetActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER);

        // Every character that is not a jumper gets the standby AI and state.
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Jumpers are matched by TeamNo plus CharaNo, the same test SettingHalfJumpBallPos
                // uses.
                if (charaList[i].charas[j].TeamNo == jumper[0].TeamNo && charaList[i].charas[j].CharaNo == jumper[0].CharaNo)
                {
                    continue;
                }
                if (charaList[i].charas[j].TeamNo == jumper[1].TeamNo && charaList[i].charas[j].CharaNo == jumper[1].CharaNo)
                {
                    continue;
                }

                // Standby AI is forced on the remaining characters of both teams.
                charaList[i].charas[j].SetAction(charaList[i].charas[j].AiJumpBallStandby, true);
                charaList[i].charas[j].SetActionState(CharacterScript.ActionState.JUMP_BALL_STANDBY);
            }
        }

        // Cursor arrows are refreshed for both teams after control may have changed.
        for (int i = 0; i < controlChara.Length; i++)
        {
            if (controlChara[i])
            {
                // The arrow shows whether the new control character holds the ball.
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
            }
        }
    }

    /// <summary>
    /// キャラ制御のストップ
    /// </summary>
    public void CharacterStop()
    {
        // RigidStop is applied to all 16 characters. No AI or state is changed.
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Each character's RigidStop is called in turn.
                charaList[i].charas[j].RigidStop();
            }
        }
    }

    /// <summary>
    /// 制御キャラのアップデート関数
    /// </summary>
    public void UpdateMethod()
    {
        // metaAi is updated once per frame, before any character of either team.
        metaAi.UpdateMethod();

        // Each team is handled in turn: button text, then every character, then that team's
        // formation.
        for (int i = 0; i < charaList.Length; i++)
        {
            // SetControllerBtnText reads controlChara[i], so a control character must be set (by
            // SettingGameStart or TutorialCharaReset) before the first update.
            SetControllerBtnText(i);

            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                //ゲームストップ中キャラ動いているとめる
                if(CAC.MGM.IsStopChara())
                {
                    // While characters are stopped, only gravity is applied: no AI, no input and
                    // no restricted-area update.
                    charaList[i].charas[j].AddGravity(1.0f);
                }
                else
                {
                    //キャラのオートAI
                    cpuAi.UpdateAutoAction(i, j);

                    //制限エリアデータ更新
                    metaAi.UpdateRestrictedAreaData();

                    //コントロールキャラの操作
                    if (isPlayer[i] && controlChara[i] == charaList[i].charas[j])
                    {
                        // Input drives the control character only when there is no auto-move, the
                        // character is outside its team's restricted area, and it is not running
                        // AiMovePos. Otherwise AI moves it.
                        if (!CAC.MGM.IsAutoMove() && !CheckInRestrictedArea(controlChara[i]) && !charaList[i].charas[j].CheckAiAction(charaList[i].charas[j].AiMovePos))
                        {
                            // PlayerOperation handles input for this team's control character.
                            PlayerOperation(i);
                            // Cleared whenever input drives the character, so the enlarged
                            // restricted area only applies during AI takeover.
                            isPlayerAutoControl[i] = false;

                            //自動移動処理
                            if ((CAC.CM.IsMove(i) == false && CheckOpponentAttack(i) == true) || (CAC.Ball.IsBound == true && !CAC.BM.CheckBallState(BallManager.BallState.JUMP_BALL)))
                            {
                                // Even under player control, AI moves the character when the team
                                // is defending with no stick input, or when the ball is bouncing
                                // outside a jump ball.
                                charaList[i].charas[j].AiMove();
                            }
                        }
                        else
                        {
                            // Set before AiMove, so that CheckInRestrictedArea enlarges the area
                            // on later calls for this character.
                            isPlayerAutoControl[i] = true;
                            //AIによる自動移動
                            charaList[i].charas[j].AiMove();
                        }
                    }
                    else
                    {
                        //CPU操作の処理
                        charaList[i].charas[j].AiMove();
                    }
                }

                // Every character's own UpdateMethod runs each frame, whether stopped, AI-driven
                // or player-driven.
                charaList[i].charas[j].UpdateMethod();
            }

            //センターサークル守備位置の更新
            UpdateInfieldFormation(i);
        }

        // The loop runs over cursor.Length while indexing controlChara, so it relies on there
        // being at most two cursors.
        for (int i = 0; i < cursor.Length; i++)
        {
            if (controlChara[i])
            {
                // The arrow and the circle alpha both follow whether the control character is the
                // holder.
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
                // ShowCircle always receives true here, so the circle is shown whenever a control
                // character exists.
                cursor[i].ShowCircle(controlChara[i] == haveBallChara || true);
                // Only the alpha of the circle changes with holding.
                cursor[i].ShowCircleAlpha(controlChara[i] == haveBallChara);
            }

            //更新
            cursor[i].UpdateMethod();
        }

        // Pass circles update every frame, whether active or not.
        for (int i = 0; i < passCircle.Length; i++)
        {
            //更新
            passCircle[i].UpdateMethod();
        }

        //インターバル減算
        for (int i = 0; i < controlChangeInterval.Length; i++)
        {
            // The intervals keep decreasing below zero until ChangeCursor sets them to 1.0 again.
            controlChangeInterval[i] -= Time.deltaTime;
        }

        // The name objects are refreshed once per frame after all characters have updated.
        SingletonCustom<CharacterNameManager>.Instance.UpdateNameObj();
    }

    /// <summary>
    /// カーソルの変更
    /// </summary>
    /// <param name="_chara">キャラ</param>
    public void ChangeCursor(CharacterScript _chara)
    {
        // Each control change sets the team's interval to 1.0 s, and UpdateMethod counts it down.
        controlChangeInterval[_chara.TeamNo] = 1.0f;
        // The team's cursor now follows the newly controlled character.
        cursor[_chara.TeamNo].SetCharacter(_chara);
    }

    /// <summary>
    /// カーソルの表示
    /// </summary>
    /// <param name="_show">表示</param>
    public void ShowCursor(bool _show)
    {
        for (int i = 0; i < cursor.Length; i++)
        {
            // A cursor is shown only for player-controlled teams, even when _show is true.
            cursor[i].Show(_show && isPlayer[i]);
        }
    }

    /// <summary>
    /// サークルの変更
    /// </summary>
    /// <param name="_chara">キャラクター</param>
    /// <param name="_teamNo">チーム番号</param>
    public void ChangePassCircle(CharacterScript _chara, int _teamNo)
    {

        // Passing null for _chara hides the circle, through ShowPassCircle(false).
        passCircle[_teamNo].SetCharacter(_chara);
        // Visibility follows whether a target exists.
        ShowPassCircle(_chara != null, _teamNo);
    }

    /// <summary>
    /// サークルの表示
    /// </summary>
    /// <param name="_show"></param>
    public void ShowPassCircle(bool _show, int _teamNo = -1)
    {
        // A _teamNo of -1 switches every circle, and any other value switches only that team's
        // circle.
        if (_teamNo == -1)
        {
            for (int i = 0; i < passCircle.Length; i++)
            {
                // Each circle's GameObject is toggled.
                passCircle[i].gameObject.SetActive(_show);
            }
        }
        else
        {
            // Only the given team's circle is toggled.
            passCircle[_teamNo].gameObject.SetActive(_show);
        }
    }

    /// <summary>
    /// ボールを持っているキャラのリセット
    /// </summary>
    public void ResetHaveBallChara()
    {
        // The holder's team cursor gauge is cleared before the holder is forgotten.
        if (haveBallChara != null)
        {
            cursor[haveBallChara.TeamNo].ResetGauge();
        }

        // Unlike HaveBallCharaBallRelease, this also forgets the previous holder, so
        // CheckOpponentAttack falls back to ball position.
        haveBallCharaPrev = null;
        // Nobody holds the ball after this call.
        haveBallChara = null;
    }

    /// <summary>
    /// ボールを持っているキャラをボールリリース
    /// </summary>
    public void HaveBallCharaBallRelease()
    {
        // On release, the holder becomes the previous holder, so the team that last had the ball
        // is still known while it is loose.
        if (haveBallChara != null)
        {
            // The gauge built by holding the button is cleared.
            cursor[haveBallChara.TeamNo].ResetGauge();
            // The previous holder is updated only when someone was actually holding.
            haveBallCharaPrev = haveBallChara;
        }

        // The current holder is always cleared.
        haveBallChara = null;
    }

    /// <summary>
    /// ボールをキャッチするのに成功したとき（敵から）
    /// </summary>
    /// <param name="_teamNo">キャッチしたチーム</param>
    /// <param name="_isNice">ナイスな感じだったら</param>
    public void SuccessEnemyBallCatch(int _teamNo, bool _isNice)
    {
        // Starts the CATCH_SHOOT_INTERVAL lockout that PlayerOperation checks before letting this
        // team throw.
        attackCatchTime = Time.time;
        // The catching team's tap data is cleared.
        CAC.CM.ResetTapData(_teamNo);

        // A nice catch also shows the nice-catch display.
        if(_isNice)
        {
            // CAC.GUM.ShowNiceCatch receives the catching team.
            CAC.GUM.ShowNiceCatch(_teamNo);
        }

        //ゲージを溜める
        float value = _isNice ? GAUGE_NICE_CATCH_ADD_VALUE : GAUGE_CATCH_ADD_VALUE;
        // A nice catch adds 0.3 to the gauge, otherwise 0.1 is added.
        AddSuperGauge(_teamNo, value);
    }

    /// <summary>
    /// ボールをキャッチするのに成功したとき（パスから）
    /// </summary>
    /// <param name="_teamNo">キャッチしたチーム</param>
    public void SuccessPassBallCatch(int _teamNo)
    {
        //キャッチ時間の記録
        passCatchTime = Time.time;

        //ゲージを溜める
        AddSuperGauge(_teamNo, GAUGE_PASS_ADD_VALUE);
    }

    /// <summary>
    /// 制御キャラの変更
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_chara">変更先キャラ（nullなら自動選択）</param>
    /// <param name="_isPlayerMove">プレイヤーが移動中か</param>
    public void ChangeControlChara(int _teamNo, CharacterScript _chara = null, bool _isPlayerMove = false)
    {
        // The implicit bool conversion of UnityEngine.Object is false for null and for destroyed
        // objects, and both lead to automatic selection.
        if (_chara)
        {
            //コントロール時間待ち
            if (controlChara[_teamNo] != null && _chara.CharaNo == controlChara[_teamNo].CharaNo)
            {
                // If the requested character already has the team's CharaNo, nothing happens:
                // cursor, gauge and control interval are left as they are.
                return;
            }

            // The new control character is stored before the cursor is moved to it.
            controlChara[_teamNo] = _chara;
            // Any gauge built by the previous control character is dropped.
            cursor[_teamNo].ResetGauge();
            // ChangeCursor also restarts the 1 s controlChangeInterval.
            ChangeCursor(controlChara[_teamNo]);
            // ResetControlInterval restarts the count that PlayerOperation compares with 0.25
            // before allowing movement.
            controlChara[_teamNo].ResetControlInterval();
        }
        else if (CAC.Ball.GetLastCatchChara() == null)
        {
            // With no last catcher, control goes to the nearest infield character in STANDARD
            // state. SearchBallNearest never returns null here, so the recursion goes at most one
            // level.
            ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true, CharacterScript.PositionState.IN));
        }
        else if (CAC.Ball.GetLastCatchChara().TeamNo != _teamNo)
        {
            // The opponent caught last: switching happens only if they hold it, the ball is
            // bouncing, or a temp-out character exists.
            if (CheckOpponentHaveBall(_teamNo))
            {
                // The opponent holds the ball, so control goes to the nearest STANDARD infield
                // character.
                ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true, CharacterScript.PositionState.IN));
            }
            else if (CAC.Ball.IsBound)
            {
                // The ball is bouncing, so control again goes to the nearest STANDARD infield
                // character.
                ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true, CharacterScript.PositionState.IN));
            }
            else if (CAC.Ball.GetTempOutChara() != null)
            {
                // With a temp-out character, PositionState.MAX lifts the position filter, so an
                // outfield character may be chosen.
                ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true, CharacterScript.PositionState.MAX));
            }
        }
        else
        {
            //相手が取ったまたはボールが行き過ぎたときは、プレイヤー行きすぎ以外のところ
            if (CAC.Ball.IsBound && CAC.BM.CheckBallState(BallManager.BallState.FREE) && CAC.Ball.GetTempOutChara() == null)
            {
                // Own team caught last: control changes only for a bouncing, FREE ball with no
                // temp-out character, and otherwise it stays where it is.
                ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true, CharacterScript.PositionState.MAX));
            }
        }
    }

    /// <summary>
    /// ゲームスタートの設定
    /// </summary>
    public void GameStart()
    {
        // Debug.Log marks the start of play.
        Debug.Log("試合開始");

        //AIの状態をスタンバイに
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Every character gets AiStandby with an extra flag set to true.
                charaList[i].charas[j].SetAction(charaList[i].charas[j].AiStandby, true, true);
            }
        }

        //キャラの状態をStandardに
        ChangeActionStateAllChara(CharacterScript.ActionState.STANDARD);

        //ジャンパー終了処理
        JumperEndSetting();

        //ボールの状態変化
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        // Play begins only after jumpers are ended and the ball is set to FREE.
        CAC.MGM.ChangeStateInPlay(true);
    }

    /// <summary>
    /// ジャンパー終了処理
    /// </summary>
    private void JumperEndSetting()
    {
        // The jumpers are found again by lowest infield FormationNo, so they match the ones set up
        // for the jump ball only if formations have not changed since.
        GetJumpBallJumper(0).JumpBallEnd();
        // Team 1's jumper ends its jump ball in the same way.
        GetJumpBallJumper(1).JumpBallEnd();
    }

    /// <summary>
    /// リカバリー開始設定
    /// </summary>
    /// <param name="_teamNo">リカバリーしたいチーム</param>
    public void RecoveryStartSetting(int _teamNo)
    {
        // Loads the countdown that CheckCanRunTowardBall consumes while this team has a temp-out
        // character.
        recoveryDelayTime[_teamNo] = cpuAi.GetRecoveryDelay(_teamNo);
    }

    /// <summary>
    /// キャラの状態を変える
    /// </summary>
    /// <param name="_state">状態</param>
    /// <param name="_teamNo">-1:すべて、0～：チーム</param>
    public void ChangeActionStateAllChara(CharacterScript.ActionState _state, int _teamNo = -1)
    {
        // A _teamNo of -1 changes all 16 characters, and any other value changes only that team.
        if (_teamNo != -1)
        {
            // Every character of the given team receives the state.
            for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
            {
                // SetActionState is applied per character.
                charaList[_teamNo].charas[i].SetActionState(_state);
            }
        }
        else
        {
            // Both teams are walked when no team is given.
            for (int i = 0; i < charaList.Length; i++)
            {
                for (int j = 0; j < charaList[i].charas.Length; j++)
                {
                    // SetActionState is applied per character.
                    charaList[i].charas[j].SetActionState(_state);
                }
            }
        }
    }

    /// <summary>
    /// プレイヤーの操作
    /// </summary>
    /// <param name="_teamNo">制御するチーム</param>
    private void PlayerOperation(int _teamNo)
    {
        // Only the holder builds a shot gauge and gets a pass circle, and any other control
        // character has its circle hidden.
        if (controlChara[_teamNo] == haveBallChara)
        {
            //長押し時間に応じてゲージを溜める
            if (CAC.CM.GetTapTime(_teamNo) > 0.0f)
            {
                //パス時間のバフ付き
                if (Time.time - passCatchTime - CAC.CM.GetTapTime(_teamNo) < PASS_BOOST_TIME)
                {
                    // Boosted fill: the press began less than PASS_BOOST_TIME after a pass catch.
                    // For example, a catch at 10.0 and a press at 10.5 give 10.8 - 10.0 - 0.3 =
                    // 0.5 < 1 at 10.8, so the gauge is 0.8.
                    cursor[_teamNo].SetGauge(Mathf.Min(CAC.CM.GetTapTime(_teamNo) * PASS_BOOST_SPEED / SHOOT_NEED_TIME, 1.0f));
                }
                else
                {
                    // Normal fill: hold time over 0.75 s, capped at 1.
                    cursor[_teamNo].SetGauge(Mathf.Min(CAC.CM.GetTapTime(_teamNo) / SHOOT_NEED_TIME, 1.0f));
                }

                // Charge is called on every frame the button is held.
                controlChara[_teamNo].Charge();
            }
            else
            {
                // No press: the gauge and the character's charge are both cleared.
                cursor[_teamNo].ResetGauge();
                controlChara[_teamNo].ChargeReset();
            }

            //狙える相手のチェック
            int targetTeam = haveBallChara.TeamNo == 0 ? 1 : 0;
            // The circle marks the nearest opponent inside the ±35° shot arc, or nothing if none
            // is there.
            CharacterScript target = SearchThrowTarget(haveBallChara, targetTeam);
            // A null target hides the circle.
            ChangePassCircle(target, _teamNo);
        }
        else
        {
            // A non-holding control character shows no pass circle.
            ChangePassCircle(null, _teamNo);
            // The circle is also hidden explicitly.
            ShowPassCircle(false, _teamNo);
        }

        //ジャンパー時の操作
        if(controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER))
        {
            //入力を受け付ける
            if (CAC.CM.IsTap(_teamNo))
            {
                //ボールが落ち始めていたら
                if(CAC.Ball.GetRigid().velocity.y <= 0.0f)
                {
                    // The jumper jumps only on a tap while the ball's vertical velocity is zero or
                    // below, that is, once it has stopped rising. Tap data is reset only when the
                    // jump happens.
                    controlChara[_teamNo].JumpBall();
                    //入力リセット
                    CAC.CM.ResetTapData(_teamNo);
                }
            }
        }
        //通常時の操作
        else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD) || controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.CATCH_PREV))
        {
            //キャラクタの移動
            if (controlChara[_teamNo].GetControlInterval() >= 0.25f || CAC.BM.GetBallPos(false, true, false).y >= controlChara[_teamNo].GetCharaHeight() || CheckHaveBall(controlChara[_teamNo]))
            {
                // Movement needs one of three things: the control interval has passed 0.25 s, the
                // ball is at or above the character's height, or the character holds the ball. It
                // also needs stick input outside GAME_START.
                if (!CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_START) && CAC.CM.IsMove(_teamNo))
                {
                    // CharaMove may still ignore the stick while the character runs toward the
                    // ball.
                    CharaMove(_teamNo);
                }
            }
            
            //攻撃
            if (CAC.MGM.CheckInPlay())
            {
                // Taps act only during play.
                if (CAC.CM.IsTap(_teamNo))
                {
                    // A tap throws only when the team is attacking, the control character holds
                    // the ball, and 0.5 s have passed since the last catch from the opponent.
                    if (CheckOpponentAttack(_teamNo) == false && controlChara[_teamNo] == haveBallChara &&
                        Time.time - attackCatchTime > CATCH_SHOOT_INTERVAL)
                    {
                        //投げるキャラ＝操作キャラ
                        int targetTeam = haveBallChara.TeamNo;
                        // A gauge at or above SHOOT_BORDER_POWER makes this a shot at the opponent
                        // team, and below it is a pass to a teammate.
                        if (cursor[_teamNo].GetGaugeValue() >= CharacterScript.SHOOT_BORDER_POWER)
                        {
                            targetTeam = targetTeam == 0 ? 1 : 0;
                        }
                        // The target is the nearest character in the matching arc, and it may be
                        // null.
                        CharacterScript target = SearchThrowTarget(haveBallChara, targetTeam);

                        // With no target, the throw still happens if the facing direction passes
                        // CheckGoodDirThrow.
                        if (target != null || CheckGoodDirThrow(controlChara[_teamNo], cursor[_teamNo].GetGaugeValue()))
                        {
                            // A super shot needs a gauge above 0.5, a real target, and a super
                            // gauge that allows it.
                            if(cursor[_teamNo].GetGaugeValue() > 0.5f && target != null && IsUseSuperShot(_teamNo))
                            {
                                // CalcManager.IsPerCheck(SUPER_JUMP_PER) picks between a jump move
                                // and an immediate super throw.
                                if (CalcManager.IsPerCheck(SUPER_JUMP_PER))
                                {
                                    // SuperJumpMove receives the gauge value and the target.
                                    controlChara[_teamNo].SuperJumpMove(cursor[_teamNo].GetGaugeValue(), target);
                                }
                                else
                                {
                                    // ThrowBallSuper is the immediate alternative to the jump
                                    // move.
                                    ThrowBallSuper(cursor[_teamNo].GetGaugeValue(), controlChara[_teamNo], target);
                                }
                            }
                            else
                            {
                                // Normal throw, with the power taken from the gauge.
                                ThrowBall(cursor[_teamNo].GetGaugeValue(), controlChara[_teamNo], target);
                            }
                        }
                    }

                    // Tap data is cleared after every tap in play, whether or not a throw
                    // happened.
                    CAC.CM.ResetTapData(_teamNo);
                }
                else if (CAC.CM.IsTouchRightStart(_teamNo))
                {
                    //取るまたは落ちたボールに近くなければカットできない
                    if (CheckOpponentAttack(_teamNo) == true && CheckBallAir(_teamNo) == true)
                    {
                        // CatchPrev is only allowed while defending against a ball the opponent
                        // threw that has not bounced.
                        controlChara[_teamNo].CatchPrev();
                    }

                    // The right-touch start is consumed in every case.
                    CAC.CM.ResetTouchRightStart(_teamNo);
                }
            }
        }

        // Control is re-evaluated every operated frame in play or end wait. The third argument is
        // passed through as is.
        if (CAC.MGM.CheckInPlayOrEndWait())
        {
            // With a null character, ChangeControlChara chooses automatically.
            ChangeControlChara(_teamNo, null, isPlayer[_teamNo] && CAC.CM.IsMove(_teamNo));
        }
    }

    /// <summary>
    /// コントローラのボタンテキスト設定
    /// </summary>
    private void SetControllerBtnText(int _teamNo)
    {
        // All button texts are shown by default, and the checks below can hide them.
        CAC.CM.SetBtnText(_teamNo, true);

        //プレイ中は押せるボタン以外非表示
        if (CAC.MGM.CheckInPlay())
        {
            //キャッチ中
            if(controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.AIR_CATCH))
            {
                // Hidden during an air catch.
                CAC.CM.SetBtnText(_teamNo, false);
            }
            //シュート時
            else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD) && controlChara[_teamNo] == haveBallChara 
                && cursor[_teamNo].GetGaugeValue() >= CharacterScript.SHOOT_BORDER_POWER && !CAC.FM.CheckPosWhichTeamArea(controlChara[_teamNo].GetPos(false), controlChara[_teamNo].TeamNo))
            {
                // Hidden when the standing holder has a shot-level gauge outside its own team
                // area, per CheckPosWhichTeamArea.
                CAC.CM.SetBtnText(_teamNo, false);
            }
        }
    }

    /// <summary>
    /// キャラの移動
    /// </summary>
    /// <param name="_no">チーム番号</param>
    private void CharaMove(int _no)
    {
        //ボール目指して動いているときは移動方向をボール目指しているようにする
        if (controlChara[_no].CheckAiAction(controlChara[_no].AiRunTowardBall))
        {
            // The stick is ignored only while the character runs toward the ball and its own team
            // has no temp-out character.
            if (CAC.Ball.GetTempOutChara() == null || CAC.Ball.GetTempOutChara().TeamNo != controlChara[_no].TeamNo)
            {
                // Because && binds tighter than ||, this reads as "infield character with the ball
                // inside the team infield, or outfield character with the ball inside the team
                // outfield".
                if (controlChara[_no].IsInfield && CAC.FM.CheckInInfield(_no, CAC.BM.GetBallPos(true, false, true), 0.0f) || controlChara[_no].IsOutfield && CAC.FM.CheckInOutfield(_no, CAC.BM.GetBallPos(true, false, true), 0.0f))
                {
                    // The AI keeps steering toward the ball in that case.
                    return;
                }
            }
        }

        // Otherwise the stick direction and length are passed to the character.
        controlChara[_no].Move(CAC.CM.GetMoveDir(_no), CAC.CM.GetMoveLength(_no));
    }

    /// <summary>
    /// キャラクターのボールキャッチ
    /// </summary>
    /// <param name="_chara">キャラクター</param>
    public void CatchBall(CharacterScript _chara)
    {
        //最初にキャッチしたチームの記録
        if (CAC.MGM.GetGameStartTeamNo() == -1)
        {
            // The first catch of the game records the starting team. GetGameStartTeamNo returns -1
            // until then.
            CAC.MGM.SetGameStartTeamNo(_chara.TeamNo);
        }


        //直前に持っていたチームの入力リセット
        if (haveBallCharaPrev != null)
        {
            // The team that had the ball before loses any pending tap.
            CAC.CM.ResetTapData(haveBallCharaPrev.TeamNo);
        }

        //パス交換が成立した場合+1
        if (CAC.Ball.GetLastThrowChara() != null && CAC.Ball.GetLastThrowChara().TeamNo == _chara.TeamNo
            && CAC.Ball.GetLastHitChara() != null && CAC.Ball.GetLastHitChara().TeamNo == _chara.TeamNo)
        {
            // A completed pass is counted when both the last thrower and the last hit character
            // are on the catcher's team.
            CAC.MGM.FivePassCountUp(_chara.TeamNo);
            // During a throw-in the ball becomes kinematic and the method returns. The five-second
            // keep, the holder and the KEEP state are not set on this path.
            if (CAC.BM.CheckBallState(BallManager.BallState.THROW_IN))
            {
                // The ball's Rigidbody is switched to kinematic.
                CAC.Ball.GetRigid().isKinematic = true;
                return;
            }
            else
            {
                // The pass-catch sound plays only for pass catches outside a throw-in.
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CATCH_PASS, false, 0.0f,0.7f);
            }
        }
        else
        {
            // Any other catch resets this team's pass count.
            CAC.MGM.FivePassCountReset(_chara.TeamNo);
        }

        //キープ開始
        CAC.MGM.FiveSecStart(_chara.TeamNo);

        //ボールの状態変化
        SetHaveBallChara(_chara);
        // SetHaveBallChara runs first, so control and holder are already updated when the ball
        // state becomes KEEP.
        CAC.BM.SetBallState(BallManager.BallState.KEEP);
        // CAC.BM.Catch receives the catching character.
        CAC.BM.Catch(_chara);

        // A catcher whose team can use a super shot gets the super effect right away.
        if (IsUseSuperShot(_chara.TeamNo))
        {
            // The same effect that SuperShotReady creates.
            _chara.CreateSuperCharaEffect();
        }
    }

    /// <summary>
    /// ボールを持っているキャラの設定
    /// </summary>
    /// <param name="_chara">ボール持った人</param>
    public void SetHaveBallChara(CharacterScript _chara)
    {
        // The flags are decided from the previous holder before any field is updated. With no
        // previous holder, the catch is not a friendly pass.
        if (haveBallCharaPrev == null)
        {
            // No earlier holder, so the catch cannot count as a pass from a friend.
            _chara.IsPassFromFriend = false;
            _chara.IsBallCatch = false;
        }
        else
        {
            // A friendly pass means the previous holder is on the same team. For example, if A on
            // team 0 throws and B on team 0 catches, the flag is true.
            _chara.IsPassFromFriend = _chara.TeamNo == haveBallCharaPrev.TeamNo;
            // IsBallCatch is cleared in both branches.
            _chara.IsBallCatch = false;
        }

        // A direct handover without a release still records the old holder as previous.
        if (haveBallChara != null)
        {
            // The old holder becomes the previous holder.
            haveBallCharaPrev = haveBallChara;
        }

        // The holder is set before control is switched to it.
        haveBallChara = _chara;

        //ターゲットキャラの設定
        ChangeControlChara(haveBallChara.TeamNo, _chara);
    }

    /// <summary>
    /// ボールを投げる
    /// </summary>
    /// <param name="_power">強さ</param>
    /// <param name="_chara">投げるキャラ</param>
    /// <param name="_targetChara">ターゲットキャラ</param>
    public void ThrowBall(float _power, CharacterScript _chara, CharacterScript _targetChara)
    {
        // The same sequence runs as in ThrowBallSuper: keep timer reset, stand position,
        // animation, effect removal, then the launch.
        CAC.MGM.FiveSecReset();
        // The thrower's standing position is recorded on the ball before the launch.
        CAC.BM.GetBall().SetLastStandPos(_chara);
        // The throw animation starts before the ball is launched.
        _chara.ThrowAnimation();
        // Any super-ready effect is removed for a normal throw.
        _chara.DestroySuperCharaEffect();


        //制限時間表示の終了
        CAC.GUM.TimeLimitFinish();

        //ボールの挙動
        CAC.BM.Throw(_power, _chara, _targetChara);

        // The sound depends on power: above BallManager.PASS_POWER_BORDER plays the attack sound,
        // otherwise the pass sound plays.
        if (_power > BallManager.PASS_POWER_BORDER)
        {
            // Attack throw sound.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ATTACK_THROW, false, 0.0f);
        }
        else
        {
            // Pass sound.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.PASS, false, 0.0f);
        }

        //キャラは離す
        HaveBallCharaBallRelease();
        // The release comes after CAC.BM.Throw, so haveBallChara still names the thrower during
        // the launch.
        CAC.BM.SetBallState(BallManager.BallState.FREE);

        //ターゲットキャラの設定
        if (_targetChara != null && _chara.TeamNo != _targetChara.TeamNo)
        {
            // When the target is an opponent, the opponent's control jumps to the target so the
            // player defends with that character.
            ChangeControlChara(_targetChara.TeamNo, _targetChara);
        }
        // The target is stored even when it is null or a teammate.
        targetChara = _targetChara;
    }

    /// <summary>
    /// ボールを投げる（スーパーシュート）
    /// </summary>
    /// <param name="_power">強さ</param>
    /// <param name="_chara">投げるキャラ</param>
    /// <param name="_targetChara">ターゲットキャラ</param>
    public void ThrowBallSuper(float _power, CharacterScript _chara, CharacterScript _targetChara)
    {
        // Identical start to ThrowBall.
        CAC.MGM.FiveSecReset();
        // The thrower's standing position is recorded on the ball.
        CAC.BM.GetBall().SetLastStandPos(_chara);
        // The normal throw animation plays first, and SuperThrowAnimation follows after the
        // launch.
        _chara.ThrowAnimation();
        // The super-ready effect is removed before the throw.
        _chara.DestroySuperCharaEffect();


        //制限時間表示の終了
        CAC.GUM.TimeLimitFinish();

        //ボールの挙動
        CAC.BM.SuperThrow(_power, _chara, _targetChara);

        // Only the thrower's team gauge is emptied, and ResetSuperGauge then stops the max-gauge
        // sound if no gauge is full.
        ResetSuperGauge(_chara.TeamNo);
        // The extra animation for a super throw.
        _chara.SuperThrowAnimation();
        // Super shots always use their own sound, regardless of power.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BALL_SUPER_SHOT, false, 0.0f);

        //キャラは離す
        HaveBallCharaBallRelease();
        // The ball is set FREE after the release, as in ThrowBall.
        CAC.BM.SetBallState(BallManager.BallState.FREE);

        //ターゲットキャラの設定
        if (_targetChara != null && _chara.TeamNo != _targetChara.TeamNo)
        {
            // An opponent target takes control of its team.
            ChangeControlChara(_targetChara.TeamNo, _targetChara);
        }
        // Stored for CheckTargetChara.
        targetChara = _targetChara;
    }

    /// <summary>
    /// ボールをスローインする
    /// </summary>
    /// <param name="_power">強さ</param>
    /// <param name="_chara">投げるキャラ</param>
    /// <param name="_passAlly">パスキャラ</param>
    public void ThrowIn(float _power, CharacterScript _chara, CharacterScript _passAlly)
    {
        // A throw-in skips the five-second reset, animations and targetChara update that ThrowBall
        // performs.
        CAC.BM.ThrowIn(_power, _chara, _passAlly);

        //キャラは離す
        HaveBallCharaBallRelease();
        // Release, then FREE, the same order as the other throws.
        CAC.BM.SetBallState(BallManager.BallState.FREE);

        // The throw-in sound plays after the state change.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.THROW_IN, false, 0.0f);
    }

    /// <summary>
    /// インフィールド陣形の更新
    /// </summary>
    /// <param name="_teamNo"></param>
    private void UpdateInfieldFormation(int _teamNo)
    {
        //ディレイ時間
        float time = formationUpdateDelayTime[_teamNo];

        //ボールを誰かが持っている
        CharacterScript haveChara = haveBallChara;
        // While the ball is loose, the previous holder decides which team counts as owning it.
        if (haveChara == null)
        {
            // This may still be null if both holder fields are empty.
            haveChara = haveBallCharaPrev;
        }

        //マイボール、または放置時
        if (haveChara == null || haveChara.TeamNo == _teamNo)
        {
            // Own ball, or nobody: the neutral formation (angle 0, scale 1). This runs every
            // frame, so a new delayed coroutine starts each frame and CPU teams follow the
            // situation formationUpdateDelayTime seconds late.
            StartCoroutine(_DelaySetTeamInfieldAnchorValue(_teamNo, 0.0f, 1.0f, time));
        }
        else
        {
            //センターサークルからボールの距離
            float dis = CAC.BM.GetBallPos(false, false, false).y - CAC.FM.GetAnchors().CenterCircle.position.y - CAC.BM.GetBallSize();

            //ボールが低くインフィールド内なら更新しない
            if (charaList[_teamNo].charas[0].GetCharaHeight() > dis && CAC.FM.CheckInInfield(_teamNo, CAC.BM.GetBallPos(true, false, true), 0.0f))
            {
                // The formation is left unchanged while the ball is lower above the center circle
                // than slot 0's height and inside this team's infield.
                return;
            }

            // Direction from the team's infield anchor to the ball, flattened to the ground plane.
            Vector3 targetDir = CAC.BM.GetBallPos(true, false, true) - CAC.FM.TeamInfieldAnchor[_teamNo].position;
            // Height is dropped.
            targetDir.y = 0.0f;
            // Team 1's direction is mirrored so that both teams work out the angle from their own
            // side.
            if (_teamNo == 1)
            {
                // Mirroring for team 1.
                targetDir *= -1.0f;
            }
            // Angle in degrees from +x: a ball along +z gives 90, along +x gives 0, and along -z
            // gives -90.
            float rotDir = Mathf.Atan2(targetDir.z, targetDir.x) * Mathf.Rad2Deg;

            // Z scale of the formation; 1 or -1 mirrors it.
            int scale = 1;
            //ボール所持キャラがインフィールドならば横側を向く
            if (haveChara.IsInfield)
            {
                // Infield holder: rot = 90 - angle. A ball along +z gives 0, and a ball along +x
                // gives 90, which is not above 90, so after halving it becomes 45.
                rotDir = (rotDir - 90.0f) * -1.0f;
                // Default for the infield case.
                scale = 1;
                //角度が大きすぎる場合は反転させる
                if (Mathf.Abs(rotDir) > 90.0f)
                {
                    // More than 90° away mirrors the formation instead. For example, a ball along
                    // -z gives 180, so scale becomes -1 and rot becomes 0.
                    scale = -1;
                    // Pulls the angle back by 180 toward zero.
                    rotDir -= rotDir > 0.0f ? 180 : -180;
                }
                // Only half the angle is applied.
                rotDir *= 0.5f;
            }
            else
            {
                // Outfield holder: rot = -(angle + 90). A ball along +x gives -90, which stays
                // mirrored at scale -1 and becomes -63 after scaling by 0.7.
                rotDir = (rotDir + 90.0f) * -1.0f;
                // Default for the outfield case is mirrored.
                scale = -1;
                // The limit here is 100° rather than 90°. For example, a ball along +z gives -180,
                // so scale becomes 1 and rot becomes 0.
                if (Mathf.Abs(rotDir) > 100.0f)
                {
                    // Unmirrored when the angle is too large.
                    scale = 1;
                    // Pulls the angle back by 180.
                    rotDir -= rotDir > 0.0f ? 180 : -180;
                }
                // 70% of the angle is applied.
                rotDir *= 0.7f;
            }

            // Applied after the team's delay, like the neutral case.
            StartCoroutine(_DelaySetTeamInfieldAnchorValue(_teamNo, rotDir, scale, time));
        }
    }

    /// <summary>
    /// インフィールドのアンカー設定の更新をディレイさせる
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_angle">回転値</param>
    /// <param name="_scaleZ">Z拡大率</param>
    /// <param name="_delayTime">ディレイ時間</param>
    /// <returns></returns>
    private IEnumerator _DelaySetTeamInfieldAnchorValue(int _teamNo, float _angle, float _scaleZ, float _delayTime)
    {
        //ディレイ
        yield return new WaitForSeconds(_delayTime);

        //アンカーセット
        CAC.FM.SetInfieldFormation(_teamNo, _angle, _scaleZ);
    }

    /// <summary>
    /// スーパゲージのリセット
    /// </summary>
    /// <param name="_no">-1 or チーム番号</param>
    public void ResetSuperGauge(int _no = -1)
    {
        // A _no of -1 empties every gauge, and any other value empties only that team's gauge.
        if (_no == -1)
        {
            for (int i = 0; i < superGauge.Length; i++)
            {
                // ResetGauge is called per gauge.
                superGauge[i].ResetGauge();
            }
        }
        else
        {
            // Only the given team's gauge is reset.
            superGauge[_no].ResetGauge();
        }

        //いずれかのゲージがマックスか調べる
        bool noGaugeMax = true;
        // The max-gauge sound keeps playing while any team still has a full gauge.
        for(int i = 0; i < superGauge.Length; i++)
        {
            // A single full gauge is enough to keep the sound.
            if(superGauge[i].IsGaugeMax())
            {
                // Found one, so the sound stays.
                noGaugeMax = false;
                break;
            }
        }

        //どのゲージもMAXでなければSEを停める
        if(noGaugeMax)
        {
            // No full gauge remains, so the looping max-gauge sound is stopped.
            SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_GAUGE);
        }
    }

    /// <summary>
    /// スーパゲージの追加
    /// </summary>
    /// <param name="_no">チーム番号</param>
    /// <param name="_value">追加量</param>
    public void AddSuperGauge(int _no, float _value, bool _setting = false)
    {
        // The _setting flag is passed straight through to the gauge.
        superGauge[_no].AddGauge(_value, _setting);
    }

    /// <summary>
    /// スーパーゲージがMAXかどうか
    /// </summary>
    /// <param name="_no">チームNo</param>
    /// <returns>結果</returns>
    public bool IsSuperGaugeMax(int _no)
    {
        // Delegates to the team's gauge.
        return superGauge[_no].IsGaugeMax();
    }

    /// <summary>
    /// スーパーシュート入力判定
    /// </summary>
    /// <param name="_no">チームNo.</param>
    /// <returns>スーパーシュートボタンを入力可能か</returns>
    public bool IsUseSuperShot(int _no)
    {
        // This flag, not IsGaugeMax, is what PlayerOperation and CatchBall check before a super
        // shot.
        return superGauge[_no].IsUseSuperShot;
    }

    /// <summary>
    /// スーパーゲージの位置設定
    /// </summary>
    public void SetSuperGaugePos(GameSaveData.MainGameMode _mode)
    {
    }

    /// <summary>
    /// スーパーシュート
    /// </summary>
    /// <param name="_teamNo">どのチームが使いたいか</param>
    public void SuperShotReady(int _teamNo)
    {
        // Outside play the effect is never created.
        if (!CAC.MGM.CheckInPlay())
        {
            return;
        }
        // Only a holder on the requesting team gets the effect.
        if (haveBallChara != null && haveBallChara.TeamNo == _teamNo)
        {
            // The same effect that CatchBall creates.
            haveBallChara.CreateSuperCharaEffect();
        }
    }

    /// <summary>
    /// スーパーシュートキャンセル
    /// </summary>
    public void SuperShotCancel(int _teamNo)
    {
        // Cancelling has no in-play check, unlike SuperShotReady.
        if (haveBallChara != null && haveBallChara.TeamNo == _teamNo)
        {
            // Removes the holder's effect.
            haveBallChara.DestroySuperCharaEffect();
        }
    }

    /// <summary>
    /// コントロールキャラの設定
    /// </summary>
    /// <param name="_chara">設定キャラ</param>
    public void SetControlChara(CharacterScript _chara)
    {
        // Unlike ChangeControlChara, this moves neither the cursor nor the control interval or
        // gauge.
        controlChara[_chara.TeamNo] = _chara;
    }

    /// <summary>
    /// パスがもらえる味方の中から、ボールに近い順で指定した順番のキャラ
    /// </summary>
    /// <param name="_chara">キャラ</param>
    /// <param name="_order">最も近いのは0番目、次は1番目と続く</param>
    /// <returns>キャラ</returns>
    public CharacterScript SearchNearestWhoCanPass(CharacterScript _chara, int _order = 0)
    {
        // dis is unused, so ordering comes entirely from metaAi.
        float dis = 100.0f;
        // Stays -1 when no eligible teammate is found.
        int searchNo = -1;
        // Counts eligible teammates skipped so far.
        int checkOrder = 0;

        //味方キャラでループ
        for (int i = 0; i < charaList[_chara.TeamNo].charas.Length; i++)
        {
            // The loop walks teammates in ball-distance order, from nearest to farthest.
            int charaNo = metaAi.GetDistanceFromBallOrder(_chara.TeamNo, i);
            //ターゲット可能で、渡した人以外
            if (charaList[_chara.TeamNo].charas[charaNo].IsCanTarget && charaList[_chara.TeamNo].charas[charaNo] != _chara)
            {
                //同じポジションのキャラクタには渡さない
                if(charaList[_chara.TeamNo].charas[charaNo].CheckPositionState(_chara.GetPositionState()))
                {
                    // A teammate in the same position state (infield or outfield) as the passer is
                    // never chosen.
                    continue;
                }

                //指定の順番に達したら
                if (checkOrder >= _order)
                {
                    // Returns the _order-th eligible teammate. For example, with _order 1 the
                    // nearest eligible one is skipped and the second is returned.
                    searchNo = charaNo;
                    break;
                }
                // Counted only after passing every filter.
                checkOrder++;
            }
        }

        //キャラクタを返す
        if (searchNo != -1)
        {
            // The result is looked up by the CharaNo that metaAi returned.
            return charaList[_chara.TeamNo].charas[searchNo];
        }

        // Null when fewer than _order + 1 teammates qualify.
        return null;
    }

    /// <summary>
    /// 敵キャラクタから最も近い、触れるキャラクター(外野はカウントしない)
    /// </summary>
    /// <param name="_chara">基準となるキャラ</param>
    /// <param name="_order">最も近いのは0番目、次に近い方は1番目…を返す</param>
    /// <returns>キャラクター</returns>
    public CharacterScript SearchNearestWhoCanAttack(CharacterScript _chara, int _order = 0)
    {
        // dis is unused here too.
        float dis = 100.0f;
        // Stays -1 when nothing qualifies.
        int searchNo = -1;
        // Counts qualifying opponents skipped.
        int checkOrder = 0;

        // Searches the opposing team of _chara.
        int touchTeam = _chara.TeamNo == 0 ? 1 : 0;

        //敵キャラでループ
        for (int i = 0; i < charaList[touchTeam].charas.Length; i++)
        {
            // Opponents are visited in ball-distance order.
            int charaNo = metaAi.GetDistanceFromBallOrder(touchTeam, i);
            //ターゲット可能で、インフィールドにいるキャラのみ
            if (charaList[touchTeam].charas[charaNo].IsCanTarget && charaList[touchTeam].charas[charaNo].IsOutfield == false)
            {
                //指定の順番に達したら
                if (checkOrder >= _order)
                {
                    // Only targetable infield opponents count towards _order.
                    searchNo = charaNo;
                    break;
                }
                // Counted after filtering.
                checkOrder++;
            }
        }

        //キャラクタを返す
        if (searchNo != -1)
        {
            // The qualifying opponent is returned.
            return charaList[touchTeam].charas[searchNo];
        }

        // Null when not enough opponents qualify.
        return null;
    }

    /// <summary>
    /// ボールに最も近いキャラクター
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_exceptFreeze">凍結していない</param>
    /// <param name="_positionState">外野かどうか</param>
    public CharacterScript SearchBallNearest(int _teamNo, bool _exceptFreeze = false, CharacterScript.PositionState _positionState = CharacterScript.PositionState.MAX)
    {
        // Returns the first character in ball-distance order that passes both filters: STANDARD
        // state when _exceptFreeze is set, and a matching position unless _positionState is MAX.
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            //凍結外で通常状態以外、ポジション指定があってそうじゃない
            if (_exceptFreeze && charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)].CheckActionState(CharacterScript.ActionState.STANDARD) == false
                || (_positionState != CharacterScript.PositionState.MAX && _positionState != charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)].GetPositionState()))
            {
                // A character that fails either filter is skipped.
                continue;
            }

            // The first one that passes is returned.
            return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
        }

        // If none passes, the nearest character is returned anyway, so the result is never null.
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, 0)];
    }

    /// <summary>
    /// ボールに最も近い守備キャラクター（ボールよりゴール側のみ）
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    public CharacterScript SearchBallNearestDefense(int _teamNo)
    {
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            // Walks in ball-distance order.
            CharacterScript _chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];

            // Skips anyone whose distance to their own goal is at least the ball's, so only
            // characters closer to the goal than the ball qualify.
            if (metaAi.GetDistanceFromGoalToBall(_teamNo) <= metaAi.GetDistanceFromMyGoal(_teamNo, _chara.CharaNo))
            {
                // Not goal-side of the ball.
                continue;
            }

            // The nearest goal-side character is returned.
            return _chara;
        }

        // Falls back to the nearest character when nobody is goal-side.
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, 0)];
    }

    /// <summary>
    /// 味方のカバー役キャラクター(ボール切断対象の次対象)
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    public CharacterScript SearchDefenseCover(int _teamNo, bool _isPlayer = false)
    {
        // Marks that the first qualifier has been passed over.
        bool intercept = false;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            // Walks in ball-distance order.
            CharacterScript _chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];

            //ゴールからボールの距離 <= キャラからボールの距離
            if (metaAi.GetDistanceFromGoalToBall(_teamNo) <= metaAi.GetDistanceFromBall(_teamNo, _chara.CharaNo))
            {
                // A character counts only if it is closer to the ball than the ball is to the
                // goal.
                continue;
            }

            if (intercept || _isPlayer)
            {
                // A player search returns the first qualifier, and otherwise the second qualifier
                // is returned.
                return _chara;
            }
            else
            {
                // The first qualifier is passed over when not searching for a player.
                intercept = true;
            }
        }
        // Null when no character, or only one, qualifies in the non-player case.
        return null;
    }

    /// <summary>
    /// 渡されたキャラクタから一番近いキャラクター
    /// </summary>
    /// <param name="_chara">確認キャラクター</param>
    /// <param name="_teamNo">チーム番号</param>
    public CharacterScript SearchMeNearest(CharacterScript _chara, int _teamNo)
    {
        // Only teammates closer than 100 units can be picked.
        float dis = 100.0f;
        int no = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            //渡されたキャラクター以外
            if (charaList[_teamNo].charas[i] == _chara)
            {
                // _chara itself is excluded.
                continue;
            }

            // Distance from each candidate to _chara.
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(), _chara.GetPos());
            // Keeps the nearest one so far.
            if (CalcManager.mCalcFloat < dis)
            {
                // Closer than any before.
                dis = CalcManager.mCalcFloat;
                // Index into this team's array.
                no = i;
            }
        }

        // The nearest other teammate.
        return charaList[_teamNo].charas[no];
    }

    /// <summary>
    /// 渡された座標から一番近いキャラクター
    /// </summary>
    /// <param name="_pos">座標</param>
    /// <param name="_teamNo">チーム番号</param>
    public CharacterScript SearchPosNearest(Vector3 _pos, int _teamNo)
    {
        // Only characters within 100 units of _pos can be picked.
        float dis = 100.0f;
        int no = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            // Distance from each character to the point.
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(), _pos);
            if (CalcManager.mCalcFloat < dis)
            {
                // Keeps the closest one.
                dis = CalcManager.mCalcFloat;
                // Index into this team's array.
                no = i;
            }
        }

        // The nearest character to the point.
        return charaList[_teamNo].charas[no];
    }

    /// <summary>
    /// 渡された座標から一番近い陣形位置にいるキャラクター
    /// </summary>
    /// <param name="_pos">座標</param>
    /// <param name="_teamNo">チーム番号</param>
    public CharacterScript SearchPosNearestFormation(Vector3 _pos, int _teamNo)
    {
        // Compares formation positions, not current positions, within 100 units.
        float dis = 100.0f;
        int no = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            // The same three GetFormationPos flags used elsewhere.
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetFormationPos(false, true, true), _pos);
            if (CalcManager.mCalcFloat < dis)
            {
                // Keeps the closest one.
                dis = CalcManager.mCalcFloat;
                // Index into this team's array.
                no = i;
            }
        }

        // The character whose formation spot is nearest.
        return charaList[_teamNo].charas[no];
    }

    /// <summary>
    /// フォワード側の近しい味方
    /// </summary>
    /// <param name="_chara"></param>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public CharacterScript SearchAllyPass(CharacterScript _chara, int _teamNo)
    {
        // First pass collects teammates further along +z than _chara.
        charaListTemp.Clear();
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            //渡されたキャラクター以外
            if (charaList[_teamNo].charas[i] == _chara)
            {
                // _chara itself is excluded.
                continue;
            }

            // "Ahead" means z more than two ball sizes beyond _chara, the same axis for both
            // teams. For example, with a ball size of 0.5 a teammate must be over 1.0 further.
            if (charaList[_teamNo].charas[i].GetPos(true).z > _chara.GetPos(true).z + CAC.BM.GetBall().BallSize() * 2.0f)
            {
                // Kept as a forward candidate.
                charaListTemp.Add(charaList[_teamNo].charas[i]);
            }
        }

        float dis = 100.0f;
        int no = -1;

        // The nearest forward candidate wins.
        if (charaListTemp.Count > 0)
        {
            dis = 100.0f;
            // Index into the temporary list.
            no = 0;
            for (int i = 0; i < charaListTemp.Count; i++)
            {
                // Distance from each forward candidate to _chara.
                CalcManager.mCalcFloat = CalcManager.Length(charaListTemp[i].GetPos(), _chara.GetPos());
                if (CalcManager.mCalcFloat < dis)
                {
                    // Closest so far.
                    dis = CalcManager.mCalcFloat;
                    // Index into the temporary list.
                    no = i;
                }
            }

            // The nearest forward teammate.
            return charaListTemp[no];
        }

        // No forward candidate, so this falls back to the nearest teammate in any direction within
        // 100 units.
        dis = 100.0f;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            //渡されたキャラクター以外
            if (charaList[_teamNo].charas[i] == _chara)
            {
                // _chara itself is excluded.
                continue;
            }

            // Distance from each teammate to _chara.
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(), _chara.GetPos());
            if (CalcManager.mCalcFloat < dis)
            {
                // Closest so far.
                dis = CalcManager.mCalcFloat;
                // Index into this team's array.
                no = i;
            }
        }

        // The nearest teammate in any direction.
        return charaList[_teamNo].charas[no];
    }

    /// <summary>
    /// キャラクターから見て、向いている方向にいる味方キャラ
    /// </summary>
    /// <param name="_chara">キャラ</param>
    /// <param name="_teamNo">チームナンバー</param>
    public CharacterScript SearchAllyPassed(CharacterScript _chara, int _teamNo)
    {
        // The character's facing as a Y-axis angle in degrees.
        float rot = CalcManager.Rot(_chara.transform.forward, CalcManager.AXIS.Y, true);
        int no = _chara.CharaNo;
        float rotAdd = (rot + 45.0f) % 360.0f;

        charaListTemp.Clear();
        // Collects teammates within SHOOT_TARGET_ANGLE_RANGE of that facing.
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            //渡されたキャラクター以外
            if (charaList[_teamNo].charas[i] == _chara)
            {
                // _chara itself is excluded.
                continue;
            }

            // Angle from _chara to the teammate.
            CalcManager.mCalcFloat = CalcManager.Rot(charaList[_teamNo].charas[i].GetPos() - _chara.GetPos(), CalcManager.AXIS.Y, true);

            //回転差分
            float rotSub = Mathf.Abs(rot - CalcManager.mCalcFloat);
            // Wrap-around. For example, a facing of 350 and a bearing of 10 give 340, which
            // becomes -20, so the absolute value of 20 is inside 35.
            if (rotSub > 180.0f)
            {
                // Brings the difference into range.
                rotSub -= 360.0f;
            }
            // Inside ±35°.
            if (Mathf.Abs(rotSub) < SHOOT_TARGET_ANGLE_RANGE)
            {
                // Kept as a candidate.
                charaListTemp.Add(charaList[_teamNo].charas[i]);
            }
        }

        float dis = 100.0f;
        if (charaListTemp.Count > 0)
        {
            dis = 100.0f;
            // Index into the temporary list.
            no = 0;
            for (int i = 0; i < charaListTemp.Count; i++)
            {
                // Distance from each candidate to _chara.
                CalcManager.mCalcFloat = CalcManager.Length(charaListTemp[i].GetPos(), _chara.GetPos());
                if (CalcManager.mCalcFloat < dis)
                {
                    // Closest so far.
                    dis = CalcManager.mCalcFloat;
                    // Index into the temporary list.
                    no = i;
                }
            }

            // The nearest teammate in the facing arc.
            return charaListTemp[no];
        }
        
        // Null when no teammate lies in the arc.
        return null;
    }

    /// <summary>
    /// キャラクターが投げるターゲットをチームナンバー指定で探す
    /// </summary>
    /// <param name="_chara">キャラ</param>
    /// <param name="_targetTeamNo">ターゲットチームナンバー</param>
    /// <returns>投げるターゲット</returns>
    public CharacterScript SearchThrowTarget(CharacterScript _chara, int _targetTeamNo = -1)
    {
        // The thrower's facing as a Y-axis angle in degrees.
        float rot = CalcManager.Rot(_chara.transform.forward, CalcManager.AXIS.Y, true);
        int no = _chara.CharaNo;
        float rotAdd = (rot + 45.0f) % 360.0f;

        charaListTemp.Clear();

        // A _targetTeamNo of -1 searches both teams, and the thrower's own team number searches
        // teammates only.
        if(_targetTeamNo == -1 || _targetTeamNo == _chara.TeamNo)
        {
            for (int i = 0; i < charaList[_chara.TeamNo].charas.Length; i++)
            {
                // Non-targetable teammates are skipped.
                if(charaList[_chara.TeamNo].charas[i].IsCanTarget == false)
                {
                    // Not targetable.
                    continue;
                }

                //同じポジションには投げない
                if(charaList[_chara.TeamNo].charas[i].GetPositionState() == _chara.GetPositionState())
                {
                    // Passes go only across position states, infield to outfield or outfield to
                    // infield.
                    continue;
                }

                // Bearing from the thrower to the teammate.
                CalcManager.mCalcFloat = CalcManager.Rot(charaList[_chara.TeamNo].charas[i].GetPos() - _chara.GetPos(), CalcManager.AXIS.Y, true);

                //回転差分
                float rotSub = Mathf.Abs(rot - CalcManager.mCalcFloat);
                // Same wrap-around as in SearchAllyPassed.
                if (rotSub > 180.0f)
                {
                    // Brings the difference into range.
                    rotSub -= 360.0f;
                }
                // Teammates use the narrower ±25° arc.
                if (Mathf.Abs(rotSub) < PASS_TARGET_ANGLE_RANGE)
                {
                    // Kept as a candidate.
                    charaListTemp.Add(charaList[_chara.TeamNo].charas[i]);
                }
            }
        }
        // The opposing team of the thrower.
        int opponentTeam = (_chara.TeamNo == 0) ? 1 : 0;

        // The opponent team is searched for -1 or the opponent's number.
        if (_targetTeamNo == -1 || _targetTeamNo == opponentTeam)
        {
            for (int i = 0; i < charaList[opponentTeam].charas.Length; i++)
            {
                // Non-targetable opponents are skipped.
                if (charaList[opponentTeam].charas[i].IsCanTarget == false)
                {
                    // Not targetable.
                    continue;
                }

                //ポジションが外野ならいかない
                if (charaList[opponentTeam].charas[i].CheckPositionState(CharacterScript.PositionState.OUT) == true)
                {
                    // Outfield opponents are never shot at.
                    continue;
                }

                // Bearing from the thrower to the opponent.
                CalcManager.mCalcFloat = CalcManager.Rot(charaList[opponentTeam].charas[i].GetPos() - _chara.GetPos(), CalcManager.AXIS.Y, true);
                // Mathf.DeltaAngle gives the shortest signed difference, and opponents use the
                // wider ±35° arc.
                if (Mathf.Abs(Mathf.DeltaAngle(rot, CalcManager.mCalcFloat)) < SHOOT_TARGET_ANGLE_RANGE)
                {
                    // Kept as a candidate.
                    charaListTemp.Add(charaList[opponentTeam].charas[i]);
                }
            }
        }

        // The nearest of all collected candidates wins, so with -1 a teammate and an opponent
        // compete on distance alone.
        float dis = 100.0f;
        if (charaListTemp.Count > 0)
        {
            dis = 100.0f;
            // Index into the temporary list.
            no = 0;
            for (int i = 0; i < charaListTemp.Count; i++)
            {
                // Distance from each candidate to the thrower.
                CalcManager.mCalcFloat = CalcManager.Length(charaListTemp[i].GetPos(), _chara.GetPos());
                if (CalcManager.mCalcFloat < dis)
                {
                    // Closest so far.
                    dis = CalcManager.mCalcFloat;
                    // Index into the temporary list.
                    no = i;
                }
            }

            // The nearest candidate in either arc.
            return charaListTemp[no];
        }
        
        // Null when no character lies in either arc.
        return null;
    }

    /// <summary>
    /// スローインするキャラを、指定ポジションの中からボールに近い順に一人探す
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <param name="_positionState"></param>
    /// <returns></returns>
    public CharacterScript SearchThrowIn(int _teamNo, CharacterScript.PositionState _positionState)
    {
        // Walks the 8 ball-distance order positions.
        for (int i = 0; i < 8; i++)
        {
            // The character at that place in ball-distance order.
            CharacterScript chara = GetBallNearOrderList(_teamNo, i);
            // First targetable character in the requested position.
            if(chara.IsCanTarget && chara.CheckPositionState(_positionState))
            {
                // Found the thrower-in.
                return chara;
            }
        }

        // Falls back to the nearest character when none qualifies.
        return GetBallNearOrderList(_teamNo, 0);
    }

    /// <summary>
    /// 空間を探す
    /// </summary>
    /// <param name="_centerPos">探す軸になる座標</param>
    /// <param name="_xRangeMin">X範囲最小</param>
    /// <param name="_xRangeMax">X範囲最大</param>
    /// <param name="_yRnageMin">Y範囲最小</param>
    /// <param name="_yRnageMax">Y範囲最大</param>
    /// <param name="_teamNo">チーム番号</param>
    /// <returns>空間座標</returns>
    public Vector3 SearchSpacePos(Vector3 _centerPos, int _xRangeMin, int _xRangeMax, int _yRnageMin, int _yRnageMax, int _teamNo)
    {
        // Delegates to metaAi with the same ranges.
        return metaAi.GetSpacePos(_centerPos, _xRangeMin, _xRangeMax, _yRnageMin, _yRnageMax, _teamNo);
    }

    /// <summary>
    /// ボールを持っているかどうか
    /// </summary>
    /// <param name="_chara">ボールを持っているかを判定したいキャラクター</param>
    /// <returns>ボールを持っているかどうか</returns>
    public bool CheckHaveBall(CharacterScript _chara)
    {
        // Passing null returns true while nobody holds the ball.
        return haveBallChara == _chara;
    }

    /// <summary>
    /// ボールを持っているかどうか（オブジェクト版）
    /// </summary>
    /// <param name="_chara">ボールを持っているかを判定したいキャラクター</param>
    /// <returns>ボールを持っているかどうか</returns>
    public bool CheckHaveBall(GameObject _chara)
    {
        // No holder means no GameObject matches.
        if (haveBallChara == null)
        {
            // Nobody holds the ball.
            return false;
        }

        // Compares the holder's GameObject with the one passed in.
        return haveBallChara.gameObject == _chara;
    }

    /// <summary>
    /// ボールに最も近いキャラクターかどうか
    /// </summary>
    /// <param name="_chara">ボールとの近さを調べたいキャラクター</param>
    /// <returns>ボールに最も近いかどうか</returns>
    public bool CheckBallNearest(CharacterScript _chara)
    {
        // Order 0 is the nearest, and the comparison is by CharaNo.
        return metaAi.GetDistanceFromBallOrder(_chara.TeamNo, 0) == _chara.CharaNo;
    }

    /// <summary>
    /// ボールを取りに行けるキャラクターの中でボールに最も近い人かの判定
    /// </summary>
    /// <param name="_chara">判定したいキャラクタ</param>
    /// <returns>取りにいくキャラクターかどうか</returns>
    public bool CheckPickUpBallNearest(CharacterScript _chara)
    {
        // Walks characters in ball-distance order and stops at the first one that can pick up the
        // ball.
        for (int i = 0; i < 8; i++)
        {
            //ボールを拾えるキャラクターか
            if (CAC.BM.CheckPickUpBall(GetChara(_chara.TeamNo, i)))
            {
                // GetChara(team, i) already maps order i to that same CharaNo, so this returns
                // whether that first eligible character is _chara.
                return metaAi.GetDistanceFromBallOrder(_chara.TeamNo, i) == _chara.CharaNo;
            }
        }

        // False when nobody can pick up the ball.
        return false;
    }

    /// <summary>
    /// 守備のカバー役キャラクターかどうか
    /// </summary>
    /// <param name="_chara">調べたいキャラクター</param>
    /// <returns>カバー役かどうか</returns>
    public bool CheckDefenseCoverChara(CharacterScript _chara)
    {
        // Uses the non-player rule, so the second qualifying character is the cover, and a null
        // result matches no character.
        return SearchDefenseCover(_chara.TeamNo) == _chara;
    }

    /// <summary>
    /// ボールに最も近い守備キャラクターかどうか
    /// </summary>
    /// <param name="_chara">チームの近さを調べたいキャラクター</param>
    /// <returns>近いキャラクターかどうか</returns>
    public bool CheckBallNearestDeffenseChara(CharacterScript _chara)
    {
        // True only for the nearest goal-side character, or the nearest overall when none is
        // goal-side.
        return SearchBallNearestDefense(_chara.TeamNo) == _chara;
    }

    /// <summary>
    /// 渡されたキャラクタが持っているボールかどうか
    /// </summary>
    /// <param name="_chara">確認したいキャラクタ</param>
    /// <returns>結果</returns>
    public bool CheckHaveBallChara(CharacterScript _chara)
    {
        // Same test as CheckHaveBall(CharacterScript).
        return haveBallChara == _chara;
    }

    /// <summary>
    /// 渡されたキャラクタが直前にボールを持っていたキャラクターかどうか
    /// </summary>
    /// <param name="_chara">確認したいキャラクタ</param>
    /// <returns>結果</returns>
    public bool CheckHaveBallCharaPrev(CharacterScript _chara)
    {
        // Compares with the previous holder.
        return haveBallCharaPrev == _chara;
    }

    /// <summary>
    /// ターゲットキャラクター
    /// </summary>
    /// <param name="_chara">キャラクター</param>
    /// <returns>結果</returns>
    public bool CheckTargetChara(CharacterScript _chara)
    {
        // Compares with the last throw target, which may be null.
        return targetChara == _chara;
    }

    /// <summary>
    ///  相手がボールを持っている
    /// </summary>
    /// <param name="_teamNo">対抗チーム</param>
    /// <returns>結果</returns>
    public bool CheckOpponentHaveBall(int _teamNo)
    {
        // False while the ball is loose, even if the opponent threw it.
        if (haveBallChara == null)
        {
            // Nobody holds the ball.
            return false;
        }

        // A holder from another team.
        return haveBallChara.TeamNo != _teamNo;
    }

    /// <summary>
    /// ボールを持っているキャラクターがそのチームかどうか
    /// </summary>
    /// <param name="_teamNo">チーム</param>
    /// <returns>結果</returns>
    public bool CheckHaveBallTeam(int _teamNo)
    {
        // False while the ball is loose.
        if (haveBallChara == null)
        {
            // Nobody holds the ball.
            return false;
        }

        // A holder from this team.
        return haveBallChara.TeamNo == _teamNo;
    }

    /// <summary>
    /// ボールを持っているチーム番号
    /// </summary>
    /// <returns></returns>
    public int CheckHaveBallTeam()
    {
        // Returns -1 while the ball is loose.
        if (haveBallChara == null)
        {
            // Nobody holds the ball.
            return -1;
        }

        // The holder's team.
        return haveBallChara.TeamNo;
    }

    /// <summary>
    /// 直前にボールを持っていたキャラクターがそのチームかどうか
    /// </summary>
    /// <param name="_teamNo">チーム</param>
    public bool CheckPrevHaveBallTeam(int _teamNo)
    {
        // False when no previous holder is recorded.
        if (haveBallCharaPrev == null)
        {
            // No previous holder.
            return false;
        }

        // A previous holder from this team.
        return haveBallCharaPrev.TeamNo == _teamNo;
    }

    /// <summary>
    /// 相手の投げたボールが空中にあるかどうか
    /// </summary>
    /// <param name="_teamNo">判定したいチーム</param>
    public bool CheckBallAir(int _teamNo)
    {
        //コマンドでキャッチするのは、最後に投げたチームが取れない場合のみ
        CharacterScript throwedChara = CAC.Ball.GetLastThrowChara();
        // True only for a ball last thrown by the other team that has not yet bounced.
        if (throwedChara != null
            && throwedChara.TeamNo != _teamNo
            && CAC.Ball.IsBound == false
            )
        {
            // An opponent's throw still in flight.
            return true;
        }

        // Anything else is not catchable by command.
        return false;
    }

    /// <summary>
    /// 守備側かどうか
    /// </summary>
    public bool CheckOpponentAttack(int _teamNo)
    {
        // In play or end wait, the holder, then the previous holder, then the ball's area decides
        // which team is defending.
        if (CAC.MGM.CheckInPlayOrEndWait())
        {
            // The ball is loose.
            if (haveBallChara == null)
            {
                if (haveBallCharaPrev == null)
                {
                    // Nobody has held the ball: the team defends when the ball is not in its own
                    // area.
                    return CAC.FM.CheckPosWhichTeamArea(CAC.BM.GetBallPos(true, false, false), _teamNo) == false;
                }
                else
                {
                    // The team defends if the last holder was the opponent.
                    return haveBallCharaPrev.TeamNo != _teamNo;
                }
            }
            // The team defends if the opponent holds the ball.
            return haveBallChara.TeamNo != _teamNo;
        }
        else if (CAC.BM.CheckBallState(BallManager.BallState.JUMP_BALL) == true)
        {
            //ジャンプボール中は誰も防御していないとする
            return false;
        }

        // Otherwise the team that is not taking the set play is treated as defending.
        return CAC.MGM.GetSetPlayTeamNo() != _teamNo;
    }

    /// <summary>
    /// コーナーキックかどうか
    /// </summary>
    public bool CheckWichOneCornerKick(int _teamNo)
    {
        // Needs a previous holder to be recorded before it is called.
        return haveBallCharaPrev.TeamNo == _teamNo;
    }

    /// <summary>
    /// 制御キャラかどうか
    /// </summary>
    /// <param name="_chara">キャラクタ</param>
    /// <returns>結果</returns>
    public bool CheckControlChara(CharacterScript _chara)
    {
        // Compares with the team's control slot.
        return controlChara[_chara.TeamNo] == _chara;
    }

    /// <summary>
    /// 全キャラクタのゲームスタート待機確認
    /// </summary>
    /// <returns>結果</returns>
    public bool CheckAllGameStartStandby()
    {
        // All 16 characters must report their kickoff position.
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // The first one that does not makes the whole check false.
                if (charaList[i].charas[j].CheckKickoffPosition() == false)
                {
                    // Not everyone is ready.
                    return false;
                }
            }
        }

        // Everyone is in place.
        return true;
    }

    /// <summary>
    /// プレイヤーが操作しているキャラクター
    /// </summary>
    /// <param name="_chara">判定したいキャラクター</param>
    /// <returns>プレイヤーが操作しているキャラクターかどうか</returns>
    public bool CheckPlayerControl(CharacterScript _chara)
    {
        // True only for a player-controlled team's current control character.
        if (isPlayer[_chara.TeamNo] && controlChara[_chara.TeamNo] == _chara)
        {
            // Player-controlled.
            return true;
        }

        // CPU-controlled or not the control character.
        return false;
    }
    
    /// <summary>
    /// 制限範囲の確認
    /// </summary>
    /// <returns>制限範囲内かどうか</returns>
    public bool CheckInRestrictedArea(CharacterScript _chara)
    {
        // Both area types measure distance to the current holder, so a THROW_IN or ALLY_KEEP area
        // requires haveBallChara to be set.
        if (metaAi.GetRestrictedArea(_chara.TeamNo).type == MetaArtificialIntelligence.RestrictedAreaType.THROW_IN)
        {
            // The area radius comes from metaAi.
            float size = metaAi.GetRestrictedArea(_chara.TeamNo).size;
            // The radius is enlarged only for the auto-controlled control character.
            if (isPlayerAutoControl[_chara.TeamNo] && _chara == controlChara[_chara.TeamNo])
            {
                // For example, 2.0 becomes 3.0.
                size *= PLAYER_RESTRICTED_AREA_MAG;
            }

            // Inside the radius around the holder.
            if (CalcManager.Length(haveBallChara.GetPos(), _chara.GetPos()) < size)
            {
                // Restricted.
                return true;
            }
        }
        else if (metaAi.GetRestrictedArea(_chara.TeamNo).type == MetaArtificialIntelligence.RestrictedAreaType.ALLY_KEEP)
        {
            // The holder itself is never restricted by its own keep area.
            if (CheckHaveBall(_chara))
            {
                // The holder is free to move.
                return false;
            }

            // The area radius comes from metaAi.
            float size = metaAi.GetRestrictedArea(_chara.TeamNo).size;
            // The radius is enlarged only for the auto-controlled control character.
            if (isPlayerAutoControl[_chara.TeamNo] && _chara == controlChara[_chara.TeamNo])
            {
                // For example, 2.0 becomes 3.0.
                size *= PLAYER_RESTRICTED_AREA_MAG;
            }
            // Inside the radius around the holder.
            if (CalcManager.Length(haveBallChara.GetPos(), _chara.GetPos()) < size)
            {
                // Restricted.
                return true;
            }
        }

        // Any other area type never restricts.
        return false;
    }

    /// <summary>
    /// キャラクターの向きがゴールを向いてるか
    /// </summary>
    /// <param name="_chara">キャラ</param>
    /// <param name="_opponent">相手のゴールかどうか</param>
    /// <param name="_angle">判定幅</param>
    public bool CheckLookingGoal(CharacterScript _chara, bool _opponent = true, float _angle = 30.0f)
    {
        // The character's facing.
        Vector3 dir1 = _chara.transform.forward;
        Vector3 dir2;
        if (_opponent)
        {
            // Direction to the opponent goal.
            dir2 = (CAC.FM.GetOpponentGoal(_chara.TeamNo).position - _chara.GetPos()).normalized;
        }
        else
        {
            // Direction to the team's own goal.
            dir2 = (CAC.FM.GetMyGoal(_chara.TeamNo).position - _chara.GetPos()).normalized;
        }

        // Both vectors are flattened so that only the heading counts.
        dir1.y = dir2.y = 0.0f;
        // Signed angle between facing and goal direction around the up axis.
        float rot = CalcManager.Rot(CalcManager.mVector3Zero, dir1, dir2, Vector3.up);
        // _angle is the full width, so the default 30 accepts ±15°.
        if (Mathf.Abs(rot) <= _angle * 0.5f)
        {
            // Facing the goal.
            return true;
        }

        // Not facing the goal.
        return false;
    }

    /// <summary>
    /// 良い向きへの投げかたかどうか
    /// </summary>
    /// <param name="_chara">キャラクタ</param>
    /// <param name="_power">投げる強さ</param>
    /// <returns>結果</returns>
    public bool CheckGoodDirThrow(CharacterScript _chara, float _power)
    {
        // A power below SHOOT_BORDER_POWER is treated as a pass.
        bool pass = _power < CharacterScript.SHOOT_BORDER_POWER;

        // Length of the facing ray tested for intersections.
        const float DIS_LENGTH = 100.0f;

        // The ray starts at the character.
        Vector3 startPos = _chara.GetPos();
        // A 100-unit ray along the facing, tested against segments on the ground plane.
        Vector3 endPos = startPos + _chara.transform.forward * DIS_LENGTH;
        // Field corner and line positions.
        FieldManager.FieldData data = CAC.FM.GetFieldData();

        // An outfield thrower is tested against four points in the infield.
        if (_chara.IsOutfield)
        {
            // Replaced in both branches below.
            Vector3[] checkPoss = new Vector3[4];

            if (pass)
            {
                // A pass uses a half-infield from the center line to the front line for team 0, or
                // to the back line for team 1.
                float backPosZ = _chara.TeamNo == 0 ? data.frontInfield.position.z : data.backInfield.position.z;
                // Points in the order right-back, right-center, left-back, left-center.
                checkPoss = new Vector3[] {
                    new Vector3(data.rightInfield.position.x, 0.0f, backPosZ),
                    new Vector3(data.rightInfield.position.x, 0.0f, data.CenterCircle.position.z),
                    new Vector3(data.leftInfield.position.x, 0.0f, backPosZ),
                    new Vector3(data.leftInfield.position.x, 0.0f, data.CenterCircle.position.z)
                };
            }
            else
            {
                // A shot uses the full infield, front to back.
                checkPoss = new Vector3[] {
                    new Vector3(data.rightInfield.position.x, 0.0f, data.frontInfield.position.z),
                    new Vector3(data.rightInfield.position.x, 0.0f, data.backInfield.position.z),
                    new Vector3(data.leftInfield.position.x, 0.0f, data.frontInfield.position.z),
                    new Vector3(data.leftInfield.position.x, 0.0f, data.backInfield.position.z)
                };
            }

            // Tests each point to the next, wrapping from the last back to the first.
            for (int i = 0; i < checkPoss.Length; i++)
            {
                int point1 = i;
                // Index of the next point.
                int point2 = (i + 1) % checkPoss.Length;

                // True as soon as the ray crosses one segment.
                if (CalcManager.CheckIntersection(startPos.x, startPos.z, endPos.x, endPos.z, checkPoss[point1].x, checkPoss[point1].z, checkPoss[point2].x, checkPoss[point2].z))
                {
                    // The throw direction is good.
                    return true;
                }
            }
            // No segment is crossed.
            return false;
        }
        else
        {
            // An infield thrower is tested against a line across the outfield at the team's far
            // outfield z.
            Vector3 checkPos1 = new Vector3(data.rightOutfield.position.x, 0.0f, 0);
            Vector3 checkPos2 = new Vector3(data.leftOutfield.position.x, 0.0f, 0);

            // Team 0 uses backFrontOutfield, and team 1 uses frontBackOutfield.
            float backPosZ = _chara.TeamNo == 0 ? data.backFrontOutfield.position.z : data.frontBackOutfield.position.z;
            // Both points get that z.
            checkPos2.z = backPosZ;
            // Same z for the first point.
            checkPos1.z = backPosZ;

            // Second line: across the infield at the center circle.
            Vector3 checkPos3 = new Vector3(data.rightInfield.position.x, 0.0f, data.CenterCircle.position.z);
            // The left end of that line.
            Vector3 checkPos4 = new Vector3(data.leftInfield.position.x, 0.0f, data.CenterCircle.position.z);

            // Either crossing makes the direction good.
            if (CalcManager.CheckIntersection(startPos.x, startPos.z, endPos.x, endPos.z, checkPos1.x, checkPos1.z, checkPos2.x, checkPos2.z)
                || CalcManager.CheckIntersection(startPos.x, startPos.z, endPos.x, endPos.z, checkPos3.x, checkPos3.z, checkPos4.x, checkPos4.z))
            {
                // The throw direction is good.
                return true;
            }
            // Neither line is crossed.
            return false;
        }
    }

    /// <summary>
    /// ボールをキャッチしたかどうか
    /// </summary>
    /// <param name="_teamNo">キャッチ</param>
    /// <returns>結果</returns>
    public bool CheckBallCatchSuccess(int _teamNo)
    {

        // At least one touch in the last 0.4 s and at most one in the last 0.7 s. For example,
        // touches 0.1 s and 0.5 s ago give 1 and 2, so the catch fails.
        int tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_SUCCESS_TIME);
        // Counts touches in the longer window that limits repeated tapping.
        int restTapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_CONTINUE_TIME);

        // A super ball narrows the success window to 0.2 s.
        if(CAC.Ball.IsSuper)
        {
            // The super window replaces the normal one.
            tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_SUCCESS_TIME_SUPER);
        }

        // Both limits must hold.
        return tapCount >= 1 && restTapCount <= 1;
    }
    /// <summary>
    /// ボールをキャッチしたかどうか
    /// </summary>
    /// <param name="_teamNo">キャッチ</param>
    /// <param name="_checkTime">チェックしたいキャッチ時間</param>
    /// <returns>結果</returns>
    public bool CheckBallCatchSuccess(int _teamNo, float _checkTime)
    {

        // The caller's time serves as both the success window and the repeat window.
        int tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, _checkTime);
        // Same window as the success count.
        int restTapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, _checkTime);

        // A super ball still overrides the success window with 0.2 s.
        if (CAC.Ball.IsSuper)
        {
            // The super window replaces the success window only.
            tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_SUCCESS_TIME_SUPER);
        }

        // Both limits must hold.
        return tapCount >= 1 && restTapCount <= 1;
    }

    /// <summary>
    /// ナイスキャッチしたかどうか
    /// </summary>
    /// <param name="_teamNo">キャッチ</param>
    /// <returns>結果</returns>
    public bool CheckBallCatchNice(int _teamNo)
    {
        // 0.2 s window, or 0.05 s for a super ball, with the same 0.7 s repeat limit.
        int tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_NICE_TIME);
        // Counts touches in the repeat window.
        int restTapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_CONTINUE_TIME);

        if (CAC.Ball.IsSuper)
        {
            // The super window replaces the nice window.
            tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_NICE_TIME_SUPER);
        }
        // Both limits must hold.
        return tapCount >= 1 && restTapCount <= 1;
    }

    /// <summary>
    /// ボールを触ったかどうか
    /// </summary>
    /// <param name="_teamNo">キャッチ</param>
    /// <returns>結果</returns>
    public bool CheckBallBoundUp(int _teamNo)
    {
        // 1.2 s window, or 0.6 s for a super ball, with the same repeat limit.
        int tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_BOUND_UP_TIME + LATE_CATCH_SUCCESS_TIME);
        // Counts touches in the repeat window.
        int restTapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_CONTINUE_TIME);

        if (CAC.Ball.IsSuper)
        {
            // The super windows replace the normal ones.
            tapCount = CAC.CM.GetJustBeforeTouchCount(_teamNo, CATCH_BOUND_UP_TIME_SUPER + LATE_CATCH_SUCCESS_TIME_SUPER);
        }
        // Both limits must hold.
        return tapCount >= 1 && restTapCount <= 1;
    }

    /// <summary>
    /// ボール方向に移動できるかどうか
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <returns></returns>
    public bool CheckCanRunTowardBall(int _teamNo)
    {
        // Only while this team has a temp-out character is running toward the ball delayed.
        if (CAC.Ball.GetTempOutChara() != null && CAC.Ball.GetTempOutChara().TeamNo == _teamNo)
        {
            // Each call consumes one frame of delay, so the countdown advances only on frames this
            // method is called for the team.
            recoveryDelayTime[_teamNo] -= Time.deltaTime;
            // Allowed once the delay drops below zero.
            return recoveryDelayTime[_teamNo] < 0.0f;
        }
        else
        {
            // Otherwise running toward the ball is always allowed.
            return true;
        }
    }

    /// <summary>
    /// インフィールドにおらず、完全なる外野専門のキャラクタ
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_charaNo">キャラ番号</param>
    /// <returns></returns>
    public bool CheckOutfieldOnlyChara(int _teamNo, int _charaNo)
    {
        // True for a character in the OUT position that is not flagged IsOut.
        return charaList[_teamNo].charas[_charaNo].IsOut == false && charaList[_teamNo].charas[_charaNo].CheckPositionState(CharacterScript.PositionState.OUT);
    }

    /// <summary>
    /// チームナンバーのカーソル
    /// </summary>
    /// <param name="_teamNo">チームナンバー</param>
    /// <returns>カーソル情報</returns>
    public CharacterCursor GetCursor(int _teamNo)
    {
        // The team's cursor, indexed by team number.
        return cursor[_teamNo];
    }

    /// <summary>
    /// ボールを持っているキャラクター
    /// </summary>
    /// <returns>ボールを持っているキャラクター</returns>
    public CharacterScript GetHaveBallChara()
    {
        // Null while the ball is loose.
        return haveBallChara;
    }

    /// <summary>
    /// ボールを持っていたキャラクター
    /// </summary>
    /// <returns>ボールを持っていたキャラクター</returns>
    public CharacterScript GetHaveBallCharaPrev()
    {
        // The previous holder, which may be null.
        return haveBallCharaPrev;
    }

    /// <summary>
    /// キャラクターからボールの距離
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_charaNo">キャラクター番号</param>
    /// <returns>キャラクターからボールの距離</returns>
    public float GetDistanceFromBall(int _teamNo, int _charaNo)
    {
        // Delegates to metaAi.
        return metaAi.GetDistanceFromBall(_teamNo, _charaNo);
    }

    /// <summary>
    /// ボールに近い順でオーダー番目のキャラクターとボールの距離
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_order">オーダー番号</param>
    /// <returns>オーダー番目のキャラクターとボールの距離</returns>
    public float GetDistanceFromBallByOrder(int _teamNo, int _order)
    {
        // Maps the order to a CharaNo first, then asks for that character's distance.
        return metaAi.GetDistanceFromBall(_teamNo, metaAi.GetDistanceFromBallOrder(_teamNo, _order));
    }

    /// <summary>
    /// 自分のゴールからキャラクターの距離
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_charaNo">キャラクター番号</param>
    /// <returns>自分のゴールからキャラクターの距離</returns>
    public float GetDistanceFromMyGoal(int _teamNo, int _charaNo)
    {
        // Delegates to metaAi.
        return metaAi.GetDistanceFromMyGoal(_teamNo, _charaNo);
    }

    /// <summary>
    /// 相手のゴールからキャラクターの距離
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_charaNo">キャラクター番号</param>
    /// <returns>相手のゴールからキャラクターの距離</returns>
    public float GetDistanceFromOpponentGoal(int _teamNo, int _charaNo)
    {
        // Delegates to metaAi.
        return metaAi.GetDistanceFromOpponentGoal(_teamNo, _charaNo);
    }

    /// <summary>
    /// ボールに近い順で指定した順番のキャラクター
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_order">ボールに近い順番</param>
    /// <returns>キャラクター</returns>
    public CharacterScript GetBallNearOrderList(int _teamNo, int _order)
    {
        // Same lookup as GetChara(int, int).
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, _order)];
    }

    /// <summary>
    /// センターサークルに近い陣形位置順のキャラクタ配列
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <returns>キャラクタの配列</returns>
    public CharacterScript[] GetPositionCenterNearOrderList(int _teamNo)
    {
        // Returns a new array and leaves charaList untouched.
        CharacterScript[] _chara = new CharacterScript[charaList[_teamNo].charas.Length];


        //距離確保
        float[] _dis = new float[_chara.Length];
        // Copies each character and measures its formation position to the center circle.
        for (int i = 0; i < _chara.Length; i++)
        {
            // Copy of the team's entry.
            _chara[i] = charaList[_teamNo].charas[i];
            // Distance from the formation spot to the center circle.
            _dis[i] = CalcManager.Length(_chara[i].GetFormationPos(false, true, true), CAC.FM.GetAnchors().CenterCircle.position);
        }

        //距離順に並べ替え
        for (int i = 0; i < _chara.Length - 1; i++)
        {
            // Swap sort ascending by distance. j starts at i, so the first comparison is with
            // itself and changes nothing.
            for (int j = i; j < _chara.Length; j++)
            {
                // A nearer entry is found.
                if (_dis[j] < _dis[i])
                {
                    // Swaps the distances.
                    float disTemp = _dis[i];
                    _dis[i] = _dis[j];
                    _dis[j] = disTemp;

                    // Swaps the characters in step.
                    CharacterScript charaTemp = _chara[i];
                    _chara[i] = _chara[j];
                    _chara[j] = charaTemp;
                }
            }
        }

        // Nearest formation spot first.
        return _chara;
    }

    /// <summary>
    /// ジャンプボールのジャンパーキャラ
    /// </summary>
    public CharacterScript GetJumpBallJumper(int _teamNo)
    {
        // 100 is only a starting value larger than any FormationNo or CharaNo here.
        int _outCharaNo = 100;
        int _outFormationNo = 100;
        // Picks the infield character with the lowest FormationNo.
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            // Infield and lower than the best so far.
            if (charaList[_teamNo].charas[i].IsInfield && charaList[_teamNo].charas[i].FormationNo < _outFormationNo)
            {
                // Remembers its CharaNo.
                _outCharaNo = charaList[_teamNo].charas[i].CharaNo;
                // Remembers its FormationNo for later comparisons.
                _outFormationNo = charaList[_teamNo].charas[i].FormationNo;
            }
        }

        // No infield character was found.
        if (_outCharaNo == 100)
        {
            // Null in that case.
            return null;
        }

        // Looked up by CharaNo.
        return charaList[_teamNo].charas[_outCharaNo];
    }

    /// <summary>
    /// オブジェクトからキャラクターの参照
    /// </summary>
    /// <param name="_obj">オブジェクト</param>
    /// <returns>キャラクター</returns>
    public CharacterScript GetChara(GameObject _obj)
    {
        // Scans all characters with CheckObj.
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // The first character that matches the object.
                if (charaList[i].charas[j].CheckObj(_obj))
                {
                    // Found.
                    return charaList[i].charas[j];
                }
            }
        }

        // Unknown objects are logged as errors, and null is returned.
        Debug.LogError("存在しないキャラです : " + _obj.name);
        // Nothing matched.
        return null;
    }

    /// <summary>
    /// ボールに近い順から、指定した順番のキャラクターの参照を取ってくる
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_ballNearOrder">取りたいキャラクターのボール近さ</param>
    /// <returns>キャラクター</returns>
    public CharacterScript GetChara(int _teamNo, int _ballNearOrder)
    {
        // Order 0 is the character nearest the ball.
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, _ballNearOrder)];
    }

    /// <summary>
    /// 制御キャラをとってくる
    /// </summary>
    /// <param name="_teamNo">チーム番号</param>
    /// <returns>キャラクター</returns>
    public CharacterScript GetControlChara(int _teamNo)
    {
        // Null until control is first set.
        return controlChara[_teamNo];
    }

    /// <summary>
    /// 遅く触ってしまった場合の、罰ゲージ溜まり猶予
    /// </summary>
    /// <param name="_isSuper">スーパーシュートかどうか</param>
    /// <returns>時間</returns>
    public float GetLateCatchSuccessTime(bool _isSuper)
    {
        // Picks the late-touch grace time: 0.1 s for a super shot, 0.2 s otherwise.
        return _isSuper ? LATE_CATCH_SUCCESS_TIME_SUPER : LATE_CATCH_SUCCESS_TIME;
    }

    /// <summary>
    /// 制限エリアを取得
    /// </summary>
    /// <param name="_teamNo">チームNo</param>
    /// <returns>制限データ</returns>
    public MetaArtificialIntelligence.InRestrictedArea GetRestrictedArea(int _teamNo)
    {
        // Delegates to metaAi.
        return metaAi.GetRestrictedArea(_teamNo);
    }

    /// <summary>
    /// プレイヤーかどうか
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public bool IsPlayer(int _teamNo)
    {
        // Reads the static flag for the team.
        return isPlayer[_teamNo];
    }

    /// <summary>
    /// 最適なポジショニングを調べる
    /// </summary>
    /// <param name="_pos">ポジション座標（ローカル基準）</param>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_attack">攻め参考版かどうか</param>
    public Vector3 ConvertOptimalPositioning(Vector3 _pos, int _teamNo, bool _attack)
    {
        //ローカルポジション
        Vector3 fieldPos;
        Vector3 tagetPos;

        //ローカルポジション
        tagetPos = CAC.FM.ConvertLocalPosPer(_pos, _teamNo);
        // The +0.5 here and the -0.5 below cancel out, so x passes through unchanged.
        tagetPos.x += 0.5f;

        // The branch chooses where depth is squeezed.
        if (_attack)
        {
            //攻撃
            fieldPos.x = tagetPos.x;
            // Attack squeezes depth into the far part. For example, z 0.5 becomes 0.8, and 0 to 1
            // maps to 0.6 to 1.0.
            fieldPos.z = tagetPos.z * 0.4f + 0.6f;
            // Height is flattened.
            fieldPos.y = 0.0f;
        }
        else
        {
            //防御
            fieldPos.x = tagetPos.x;
            // Defence squeezes depth into the near part. For example, z 0.5 becomes 0.2.
            fieldPos.z = tagetPos.z * 0.4f;
            // Height is flattened.
            fieldPos.y = 0.0f;
        }
        // Undoes the +0.5 shift.
        fieldPos.x -= 0.5f;

        // Converted back to world space for the same team.
        return CAC.FM.ConvertPosPerToWorld(fieldPos, _teamNo);
    }
    
    /// <summary>
    /// 制限エリアのポジションへの変換
    /// </summary>
    /// <param name="_chara">制限を受けるキャラ</param>
    /// <param name="_pos">変換したいポジション</param>
    /// <returns>結果</returns>
    public Vector3 ConvertRestrictedArea(CharacterScript _chara, Vector3 _pos)
    {
        return _pos;
    }

    /// <summary>
    /// デバッグ処理
    /// </summary>
    private void OnDrawGizmos()
    {
    }

    /// <summary>
    /// チュートリアルの初期化
    /// </summary>
    public void TutorialInit()
    {
        //プレイヤー操作の設定
        isPlayer[0] = true;
        // The tutorial always makes team 0 the player and team 1 the CPU, regardless of watching
        // mode or game mode.
        isPlayer[1] = false;

        // CPU strength is set to WEAK before cpuAi.Init runs.
        GameSaveData.SetCpuStrength(GameDataParams.AiStrength.WEAK, true);
        // cpuAi.Init runs before the delays below are read.
        cpuAi.Init();

        //AIのディレイ初期化
        for (int i = 0; i < isPlayer.Length; i++)
        {
            // Debug.Log outputs each team's player flag.
            Debug.Log(i + " : " + isPlayer[i]);
            // Same delay rule as Init.
            formationUpdateDelayTime[i] = IsPlayer(i) ? 0.0f : cpuAi.GetTurnOverDelay(i);
        }

        //キャラ配列のメモリ確保
        charaList = new CharacterList[2];
        //キャラ配列の確保
        for (int i = 0; i < charaList.Length; i++)
        {
            // Same fixed team size of 8.
            charaList[i].charas = new CharacterScript[8];

            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Same construction as Init, but from the "TutorialCharacter" resource.
                charaList[i].charas[j] = (Instantiate(Resources.Load("TutorialCharacter"), transform.position, Quaternion.identity, CAC.FM.TeamAnchor[i]) as GameObject).GetComponent<CharacterScript>();

                //初期化
                if (j < 6)
                {
                    // Infield slots keep their index as formation number.
                    charaList[i].charas[j].Init(i, j, j, CAC.FM.GetFormationAnchor(i, j), CharacterScript.PositionState.IN);
                }
                else
                {
                    // Outfield slots restart formation numbering at 0.
                    charaList[i].charas[j].Init(i, j, j - 6, CAC.FM.GetOutfieldFormationAnchor(i, j - 6, 2), CharacterScript.PositionState.OUT);
                }
            }
        }

        // metaAi is initialised after the characters exist.
        metaAi.Init();

        // Every gauge is initialised.
        for (int i = 0; i < superGauge.Length; i++)
        {
            superGauge[i].Init();
        }

        // Positions, control and states are reset before the cursors are shown.
        TutorialCharaReset();

        // ShowCursor still hides team 1's cursor because that team is CPU.
        ShowCursor(true);

        // The tutorial skips the jump ball and goes straight to a FREE ball in play.
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        // Play begins immediately.
        CAC.MGM.ChangeStateInPlay(true);
    }

    /// <summary>
    /// チュートリアルアップデート
    /// </summary>
    public void TutorialUpdate()
    {
        // The tutorial runs the same per-frame update as a match.
        UpdateMethod();
    }

    /// <summary>
    /// チュートリアル状態リセット
    /// </summary>
    public void TutorialCharaReset()
    {
        // Both formations return to neutral, with angle 0 and scale 1, and no delay.
        CAC.FM.SetInfieldFormation(0, 0.0f, 1.0f);
        // Team 1's formation is also neutral.
        CAC.FM.SetInfieldFormation(1, 0.0f, 1.0f);

        //制御キャラの切り替え
        ChangeControlChara(0, charaList[0].charas[1]);
        // Slot 1 of each team takes control in the tutorial, not slot 0.
        ChangeControlChara(1, charaList[1].charas[1]);

        //キャラクタのニュートラルポジション設定
        for (int i = 0; i < charaList.Length; i++)
        {
            // Every character returns to its formation position.
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // Uses the formation position for its team and slot.
                charaList[i].charas[j].SettingGameStartPos(CAC.FM.GetFormationPos(i, j));
            }
        }

        // The arrows are refreshed after control is set.
        for (int i = 0; i < controlChara.Length; i++)
        {
            if (controlChara[i])
            {
                // The arrow depends on whether the control character holds the ball.
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
            }
        }



        // AI actions are cleared and every character is marked as not out.
        for (int i = 0; i < charaList.Length; i++)
        {
            for (int j = 0; j < charaList[i].charas.Length; j++)
            {
                // A null action clears the current AI action.
                charaList[i].charas[j].SetAction(null, true, true);
                // Everyone is back in play.
                charaList[i].charas[j].IsOut = false;
            }
        }

        //キャラの状態をStandardに
        ChangeActionStateAllChara(CharacterScript.ActionState.STANDARD);
    }

    /// <summary>
    /// チュートリアルでボールキャッチ
    /// </summary>
    /// <param name="_teamNo"></param>
    public void TutorialPickUpBall(int _teamNo)
    {
        // Uses the full CatchBall path, so pass counting, the keep timer and control change all
        // apply.
        CatchBall(controlChara[_teamNo]);
    }

    /// <summary>
    /// チュートリアルでスーパーゲージマックスに
    /// </summary>
    public void TutorialGaugeMax()
    {
        // Adds a full 1.0 to team 0's gauge.
        AddSuperGauge(0, 1.0f);
    }
}
