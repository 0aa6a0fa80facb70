/*
 * Runs a dodgeball-style match as a state machine: a delegate holds the handler for the current
 * phase, and UpdateMethod calls it once per frame after running the match clock and the
 * five-second ball-holding timer. The flow goes from the opening jump ball, through play, fouls
 * and out-of-court throw-ins, to the end of a set, a staged interval that swaps ends, the next
 * jump ball, and finally the end of the match. Callers report outs, safes, passes and out-of-court
 * balls through the public methods, which change the score, formations and state. The match clock
 * starts stopped and runs only while the game is started and the stop flag is clear. Most UI
 * feedback comes from prefabs loaded through Resources and parented to one effect anchor, with
 * localized ones read from an "English/" subfolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Singleton coordinator reached through SingletonCustom. It has no Unity Update of its own, so the
/// owner must call UpdateMethod every frame (TutorialUpdate does this in tutorial mode), after Init
/// or TutorialInit.
/// </summary>
public class MainGameManager : SingletonCustom < MainGameManager >
{
	// ゲームの決まっている数値パラメータ群
	float GAME_TIME_TOTAL = 5.0f;	// 試合は5分
	/// <summary>
	/// Multiplied by 60 in SettingGameTime, so every set starts with 300 display seconds whatever
	/// match length was chosen.
	/// </summary>
	float GAME_TIME_SET = 5.0f;	// 1セットの時間は必ず5分
	float KEEP_BALL_LIMIT = 5.0f;	// ボール5秒保持の制限時間
	float KEEP_BALL_LIMIT_RED = 2.0f;	// ボール5秒保持の制限時間のテキストが赤くなり始める残り時間
	/// <summary>
	/// FivePassCountUp fouls only when the count goes above this value, so the foul comes on the
	/// fifth pass in a row by one team.
	/// </summary>
	int CAN_PASS_COUNT = 4;	// 5回パスの回数
	int CAN_PASS_COUNT_RED = 1;	// 5回パスの回数のテキストが赤くなり始める残り回数
	float SET_PLAY_INTERVAL = 2.0f;	// セットプレイ時のパス同士の距離

	/// <summary>
	/// ゲームの状態
	/// </summary>
	public enum GameState
	{
		SET_INTERVAL,		// セット間
		SET_INTERVAL_WAIT,	//  エフェクト待ち
		GAME_START,			// ゲーム開始
		GAME_START_STANDBY,	// ゲーム開始準備完了
		IN_PLAY,			// プレイ中
		GOAL,				// ゴール
		THROW_IN,			// エリア外スローイン
		GAME_END,			// ゲーム終了
		GAME_END_WAIT,		//  エフェクト待ち
		NONE				//  何かの終了待ち
	}
	/// <summary>
	/// Current phase, read through the Check* helpers. Many public entry points (Foul, OutCourt,
	/// BallContactCharacter) do nothing unless this is IN_PLAY.
	/// </summary>
	public GameState gameState;
	/// <summary>
	/// Set together with gameState by EndSet and EndGame, and set back to NONE once the out and
	/// safe effects have finished. IsWaitState reports whether it is anything other than NONE.
	/// </summary>
	public GameState gameStateWait;
	int setNo = 0;
	bool isGameStart = false;
	CharacterScript characterTemp;
	CharacterScript thrower;
	CharacterScript ballGoToGet;
	Vector3 setPlayPos;
	/// <summary>
	/// Team that takes the next restart. Foul and OutCourt overwrite it, StateEndSetWait sets it
	/// from gameStartTeamNo, and the throw-in effect and kick-off effect use it to choose
	/// orientation.
	/// </summary>
	int setPlayTeamNo;
	CharacterScript.PositionState setPlayPositionState;
	/// <summary>
	/// Starts at -1. StateEndSetWait turns -1 or 1 into 0 and 0 into 1, so the first interval gives
	/// team 0 and later intervals alternate.
	/// </summary>
	int gameStartTeamNo = -1;

	// ゲームの状態に合った処理を呼ぶ用のデリゲート
	public delegate void GameStateMethod();
	/// <summary>
	/// Handler for the current phase. Each state method advances the match by assigning the next
	/// one, and a null value stops all per-frame state work, as StateGameEnd does at the end.
	/// </summary>
	GameStateMethod gameStateMethod = null;

	float gameTime = 0;	// 残り時間(これが0になったら試合終了)
	float settingGameTime = 0;	// 設定した時間
	int settingSetNum = 0;	// 設定したセット数
	/// <summary>
	/// Equals GAME_TIME_TOTAL divided by the chosen match length, so the 300-second display runs
	/// that many times faster than real time.
	/// </summary>
	float gameTimeCorr = 0;	// 残り時間の補正値
	float restartTime = 0;	// プレイ再開までの時間
	bool isStopTime = false;	// ゲーム時間を止めるフラグ
	float throwInDelayTime = 0;	// スローイン時の遅延時間
	float THROW_IN_START_DELAY_TIME = 0.25f;	// スローイン開始時の遅延時間
	/// <summary>
	/// Team whose passes fivePassCount is counting; starts at -1 so the first pass always resets
	/// the count to 1.
	/// </summary>
	int fivePassTeamNo = -1;	// 5回パスのチーム
	bool isAutoMove = false;	// キャラクターが自動で移動するかのフラグ
	bool isShowSetPlayEffect = false;	// セットプレイの演出を表示したかのフラグ
	bool isAutoThrowIn = false;	// スローインを自動でするフラグ
	/// <summary>
	/// Set by Foul so StateThrowIn skips the throw-in banner, since the foul already showed its own
	/// effect. Cleared when the throw-in finishes.
	/// </summary>
	bool isNotViewThrowInEffect = false; // スローイン演出を見せないかのフラグ 
	bool isStopChara = false;	// キャラが移動できなくなるフラグ
    /// <summary>
    /// Guards StateReverseField so the mid-animation repositioning runs only once per interval. It
    /// is cleared when the interval completes.
    /// </summary>
    bool isBlackScreenAction = false;   // 画面が暗転したかのフラグ

	/// <summary>
	/// OUTされたときのデータクラス
	/// </summary>
	public class OutData
	{
		/// <summary>
		/// One-based set number, stored as setNo + 1 by AddOutDataList.
		/// </summary>
		public int setCount;	// 開始しているセット数
		/// <summary>
		/// Whole display seconds elapsed in the set when the out happened.
		/// </summary>
		public int time;	// アウトまでの時間
		public int outTeamNo;	// OUTされたチーム番号
		public CharacterScript team0Chara;	// OUTされた原因(チーム0による)
		public CharacterScript team1Chara;	// OUTされた原因(チーム1による)
		public OutData(int _setCount = 0, int _time = 0, int _outTeamNo = 0, CharacterScript _team0Chara = null, CharacterScript _team1Chara = null)
		{
			setCount = _setCount;
			time = _time;
			outTeamNo = _outTeamNo;
			team0Chara = _team0Chara;
			team1Chara = _team1Chara;
		}
	}
	/// <summary>
	/// Replaced with a fresh list in Init and TutorialInit and only appended to. GetOutDataList
	/// hands out a snapshot array.
	/// </summary>
	List < OutData > outDataList = new List <OutData> ();	// OUTされたときのデータリスト
	public int SetNo {
		get { return setNo; }
		set { setNo =  value; }
	}
	public int MaxSetNo{
		// The set count read from save data in Init; a set ends the match once SetNo reaches
		// MaxSetNo - 1.
		get{ return settingSetNum; }
	}
	public bool IsGameStart{
		get{ return isGameStart; }
		set{ isGameStart = value; }
	}
	public bool IsAutoThrowIn{
		get{ return isAutoThrowIn; }
	}
	/// <summary>
	///  ゲーム開始
	/// </summary>
	/// <param name="_gameEndCallBack">[戻り値なし]試合終了時に呼ぶデリゲート</param>
	public void Init(Action _gameEndCallBack)
	{
		// 初期化
		isGameStart = false;
		// Read from save data; the Debug.Log below labels this value in minutes.
		settingGameTime = GameSaveData.GetSelectMatchTimeNum();
		settingSetNum = GameSaveData.GetSelectSetNum();
		// Overwritten right away by SettingGameTime, which shows the zero-padded "05:00".
		gameTimeText.text = "5:00";
		// Example: a 2-minute setting gives 5 / 2 = 2.5, so the 300 display seconds run out after
		// 120 real seconds.
		gameTimeCorr = GAME_TIME_TOTAL / settingGameTime;
		SettingGameTime();
		Debug.Log(GameSaveData.GetSelectMatchTimeNum()+"分設定 : gameTimeCorr = " + gameTimeCorr);

		gameStartTeamNo = -1;
		setNo = 0;

		// Pushes the reset set number (0) to the UI so the display starts at the first set.
		CAC.GUM.SetSetNo(setNo);

		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			effectAnchor.SetLocalPositionY(77);
		}
		else
		{
			effectAnchor.SetLocalPositionY(55);
		}
		// A new list rather than Clear, so arrays already returned by GetOutDataList keep their
		// data.
		outDataList = new List < OutData > ();
		// The clock stays stopped through the kick-off; BallContactCharacter or
		// ChangeStateInPlay(true) starts it once play is live.
		isStopTime = true;
		gameEndCallBack = _gameEndCallBack;
		// Installs StateGameStartStandby as the first handler; the wait flag is cleared only after
		// that.
		StartGameStart();
		gameStateWait = GameState.NONE;
	}

	public void UpdateMethod()
	{
		// The clock and the five-second timer move only after the match is marked started and
		// while no restart, set end or other pause has stopped time.
		if(isGameStart && !isStopTime)
		{
			// The clock is in display seconds. Each real second takes off gameTimeCorr display
			// seconds.
			gameTime -= Time.deltaTime * gameTimeCorr;
			if(Input.GetKeyDown(KeyCode.Alpha5))
			{
				// Pressing the 5 key jumps the remaining time to 5 display seconds, which quickly
				// brings on the end of the set.
				gameTime =  5.0f;
			}
			// Because the clock falls by gameTimeCorr per real second, this threshold is reached 3
			// real seconds before the end. Example: with a corr of 2.5 it fires at 7.5 display
			// seconds and keeps being called every frame after that.
			if(gameTime <= 3.0f * gameTimeCorr)
			{
				CAC.GUM.StartTimeWarningFade();
			}
			// Clamped to zero so the display never shows a negative value. EndSet or EndGame then
			// set isStopTime, so this branch runs once.
			if(gameTime <= 0)
			{
				gameTime = 0;
				UpdateGameTime(gameTime);

				CAC.GUM.StopTimeWarningFade();

				// Ends only the set while sets remain and neither side has 2 set wins; otherwise
				// the match ends. Example: with 3 sets, SetNo 0 or 1 calls EndSet unless a team
				// already has 2 wins, and SetNo 2 calls EndGame.
				if (SetNo < (MaxSetNo - 1) && CAC.GUM.GetWinSetCount(0) != 2 && CAC.GUM.GetWinSetCount(1) != 2)
				{
					EndSet();
				}
				else
				{
					EndGame();
				}
			}
			UpdateGameTime(gameTime);

			// Counted in real seconds, not corrected time, and only while the clock runs, so
			// holding time does not build up during restarts.
			if(isFiveSecCheck)
			{
				fiveSecTime += Time.deltaTime;
				// Shows the seconds left before the holding limit. Example: after 3.2 s the text
				// reads "1.8" and is red, because 1.8 is at or below KEEP_BALL_LIMIT_RED.
				UpdateKeepForFiveTime(fiveSecTeamNo, KEEP_BALL_LIMIT - fiveSecTime);
				if(fiveSecTime > KEEP_BALL_LIMIT)
				{
					// Past 5 s this calls the foul, turns the timer off, and puts the holding
					// team's display back to 0.0.
					KeepForFive(fiveSecTeamNo);
					isFiveSecCheck = false;
					fiveSecTime = 0;
					UpdateKeepForFiveTime(fiveSecTeamNo, 0);
				}
			}
		}

		// ゲームの状態に合った処理を呼ぶ
		if(gameStateMethod != null)
		{
			// Records the running handler's name for inspection; the dispatch itself follows.
			gameStateMethodDebug = gameStateMethod.Method.Name;
			gameStateMethod();
		}
		else
		{
			gameStateMethodDebug = "Null";
		}

		// Pressing D refreshes the debug text with the current thrower's team and character
		// numbers.
		if(Input.GetKeyDown(KeyCode.D))
		{
			if (thrower != null) throwerCharaNameDebug = "Team = " + thrower.TeamNo + " : chara = " + thrower.CharaNo;
			else throwerCharaNameDebug = "なし";
		}
	}

	string gameStateMethodDebug;
	string throwerCharaNameDebug;

	/// <summary>
	/// 5回パス反則発動
	/// </summary>
	/// <param name="_teamNo">ボールを最後に触ってたキャラのチーム番号</param>
	public void FivePass(int _teamNo)
	{
		// The effect and voice play before Foul checks the state, so they still play when Foul
		// returns early outside IN_PLAY.
		PlayFivePassEffect(_teamNo);
		Foul(_teamNo);
	}

	/// <summary>
	/// 5秒ボール保持反則発動
	/// </summary>
	/// <param name="_teamNo">ボールを最後に触ってたキャラのチーム番号</param>
	public void KeepForFive(int _teamNo)
	{
		PlayKeepForFiveEffect(_teamNo);
		Foul(_teamNo);
	}

	/// <summary>
	/// 反則発動
	/// </summary>
	/// <param name="_teamNo">反則したチーム</param>
	public void Foul(int _teamNo)
	{

		// Fouls count only during live play; at any other time the call does nothing.
		if (!CheckGameState(GameState.IN_PLAY))
		{
			return;
		}
		Debug.Log("ファウル");
		// The holder loses any charge and super effect and goes back to AI standby before the ball
		// is released, so no shot can go off during the restart.
		if(CAC.MCM.GetHaveBallChara() != null)
		{
			if (CAC.MCM.GetHaveBallChara().IsCharge)
			{
				CAC.MCM.GetHaveBallChara().ChargeReset();
			}
			CAC.MCM.GetHaveBallChara().SetAction(CAC.MCM.GetHaveBallChara().AiStandby);
			CAC.MCM.GetHaveBallChara().DestroySuperCharaEffect();
		}
		CAC.BM.Release();
		CAC.BM.SetBallState(BallManager.BallState.THROW_IN);
		restartTime = 0;
		// The other team gets the restart from inside its court (IN).
		setPlayTeamNo = (_teamNo == 0) ? 1 : 0;
		setPlayPositionState = CharacterScript.PositionState.IN;
		isShowSetPlayEffect = false;
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_SHORT);
		isStopTime = true;
		isAutoMove = true;
		isAutoThrowIn = false;
		// Foul already played its own effect, so StateThrowIn goes straight to moving the thrower.
		isNotViewThrowInEffect = true;
		// Picks the thrower, places the ball, and starts the thrower moving. StateThrowIn then
		// polls that movement each frame.
		SettingThrowInPosWhenLineOut(setPlayTeamNo, setPlayPositionState, true);
		gameState = GameState.THROW_IN;
		gameStateMethod = StateThrowIn;
	}

	/// <summary>
	/// スローイン発動
	/// </summary>
	public void OutCourt()
	{
		// In the tutorial an out-of-court ball only resets the tutorial's action check and never
		// starts a throw-in.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
		{
			TutorialManager.Instance.CheckActionReset();
			return;
		}
		if (!CheckGameState(GameState.IN_PLAY))
		{
			return;
		}
		if (CAC.MCM.GetHaveBallChara() != null)
		{
			CAC.MCM.GetHaveBallChara().DestroySuperCharaEffect();
		}
		CAC.BM.Release();
		CAC.BM.SetBallState(BallManager.BallState.THROW_IN);
		restartTime = 0;

		// The team and court side for the restart come from who last touched and who last threw
		// the ball.
		var ball = CAC.BM.GetBall();
		var lastHitChara = ball.GetLastHitChara();
		var lastThrowChara = ball.GetLastThrowChara();

		if (lastHitChara == null)
		{
			// No one touched the ball, so possession goes to the other team: a previous
			// setPlayTeamNo of 0 becomes 1, and the restart is from the outfield (OUT).
			setPlayTeamNo = (setPlayTeamNo == 0) ? 1 : 0;
			setPlayPositionState = CharacterScript.PositionState.OUT;
		}
		else
		{
			if (ball.IsOutfieldLastHitChara)
			{
				// An outfielder touched the ball last, and it was either thrown by the other team
				// or by a non-outfielder. That outfielder's team restarts from outside, with the
				// toucher as thrower when they are outfield.
				if (lastThrowChara.TeamNo != lastHitChara.TeamNo || !lastThrowChara.IsOutfield)
				{
					setPlayTeamNo = lastHitChara.TeamNo;
					setPlayPositionState = CharacterScript.PositionState.OUT;

					if (ball.IsOutfieldLastHitChara && lastHitChara.IsOutfield)
					{
						thrower = lastHitChara;
					}
					else
					{
						thrower = null;
					}
				}
				else
				{
					// An outfielder touched last and a teammate outfielder had thrown it, so the
					// opposing team restarts from inside.
					setPlayTeamNo = (lastHitChara.TeamNo == 0) ? 1 : 0;
					setPlayPositionState = CharacterScript.PositionState.IN;
				}
			}
			else
			{
				// An infielder touched last, so the other team restarts from inside.
				setPlayTeamNo = (lastHitChara.TeamNo == 0) ? 1 : 0;
				setPlayPositionState = CharacterScript.PositionState.IN;
			}
		}

		isShowSetPlayEffect = false;
		isStopTime = true;
		isAutoMove = true;
		isAutoThrowIn = false;
		// For an OUT restart a non-null thrower is kept, whether chosen above or left from an
		// earlier restart. A new thrower is searched for only for IN restarts or when thrower is
		// null.
		SettingThrowInPosWhenLineOut(setPlayTeamNo, setPlayPositionState, true);
		gameState = GameState.THROW_IN;
		gameStateMethod = StateThrowIn;
	}

	/// <summary>
	/// ゲーム開始（第一セットのセットプレイ）
	/// </summary>
	void StartGameStart()
	{
		Debug.Log("ゲーム開始");
		CAC.MCM.SettingGameStart();
		SettingGameTime();
		// Characters stay frozen until _BallToss tosses the jump ball.
		isStopChara = true;
		isAutoMove = false;
		CAC.BM.ResetLastBallData();
		gameState = GameState.GAME_START_STANDBY;
		// One second of standby before the kick-off effect and whistle.
		restartTime = 1.0f;
		gameStateMethod = StateGameStartStandby;
	}

	/// <summary>
	/// 次セット開始
	/// </summary>
	void StartNextSet()
	{
		Debug.Log("次セット開始");
		// Unlike StartGameStart this does not freeze characters here; StateReverseField has
		// already set isStopChara before calling this.
		CAC.MCM.SettingNextSetJumpBall();
		SettingGameTime();
		// Puts both teams' holding timers back to 5.0 and their pass counters back to 4 for the
		// new set.
		UpdateKeepForFiveTime(0, KEEP_BALL_LIMIT);
		UpdateKeepForFiveTime(1, KEEP_BALL_LIMIT);
		UpdateFivePassCount(0, CAN_PASS_COUNT);
		UpdateFivePassCount(1, CAN_PASS_COUNT);
		GameUiManager.Instance.UpdateScoreDisplay(SetNo);
		isAutoMove = false;
		// Overrides the team set in StateEndSetWait, so the kick-off effect of every set after the
		// first is oriented for team 0.
		setPlayTeamNo = 0;
		CAC.BM.ResetLastBallData();
		gameState = GameState.GAME_START_STANDBY;
		restartTime = 1.0f;
		gameStateMethod = StateGameStartStandby;
	}

	private void StateGameStartStandby()
	{
		restartTime -= Time.deltaTime;
		if (restartTime <= 0)
		{
			restartTime = 0;
			gameState = GameState.GAME_START;
			Debug.Log("ゲームスタート準備完了");
			CAC.MCM.ShowCursor(true);
			// Set 0 uses the kick-off effect, and later sets use the set-start effect, which is
			// told the set number.
			if (setNo == 0)
			{
				PlayKickOffEffect();
			}
			else
			{
				PlayStartSetEffect();
			}
			// The voice index is offset by the zero-based set number, one clip per set.
			AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.SET_01 + setNo);
			AudioManager.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG);
			isShowSetPlayEffect = true;
			// Tosses the ball after a random 1.0 to 1.5 s; the coroutine also releases the
			// characters. The handler becomes a wait that only watches the effect.
			StartCoroutine(_BallToss(UnityEngine.Random.Range(1.0f, 1.5f)));
			gameStateMethod = StateGameStartWait;
		}
	}

	private IEnumerator _BallToss(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		CAC.Ball.JumpBallToss();
		// Characters may move only once the ball is in the air.
		isStopChara = false;
	}

	private void StateGameStartWait()
	{
		// A destroyed Unity object compares equal to null, so the flag clears once the kick-off
		// effect has removed itself.
		if (gameStartEffect == null)
		{
			isShowSetPlayEffect = false;
		}
	}

	/// <summary>
	/// セット終了
	/// </summary>
	private void EndSet()
	{
		Debug.Log("セット終了 : 第" + setNo + "セット終了");
		restartTime = 0;
		isStopTime = true;
		// Both fields go to SET_INTERVAL_WAIT, so CheckEndWait and IsWaitState report true while
		// pending effects finish.
		gameStateWait =gameState = GameState.SET_INTERVAL_WAIT;
		gameStateMethod = StateEndSetWait;
	}

	private void StateEndSetWait()
	{
		// Waits while an out is still being settled and while any out or safe effect is on screen,
		// so the set-end effects never overlap them.
		if (CAC.Ball.GetTempOutChara () != null)
		{
			return;
		}
		if (outEffect != null)
		{
			if (outEffect.IsViewDisplay ())
			{
				return;
			}
		}
		if (safeEffect != null)
		{
			if (safeEffect.IsViewDisplay ())
			{
				return;
			}
		}

		PlayEndSetSe();
		isStopChara = true;
		CAC.MCM.CharacterStop();
		AudienceManager.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
		gameStateWait = GameState.NONE;
		// The end-set effect and its voice use setNo before the increment below, so they refer to
		// the set that just finished.
		PlayEndSetEffect();
		// In MULTI mode team 0 is checked first and a perfect set for team 1 shows only if team 0
		// had none. Otherwise only team 0 can get a perfect effect.
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			if(CAC.GUM.CheckSetPerfect(setNo, 0))
			{
				PlayPerfectSetEffect(0);
			}
			else if(CAC.GUM.CheckSetPerfect(setNo, 1))
			{
				PlayPerfectSetEffect(1);
			}
		}
		else
		{
			if(CAC.GUM.CheckSetPerfect(setNo, 0))
			{
				PlayPerfectSetEffect();
			}
		}
		restartTime = 0;
		// Sets both fields to the alternated starting team (-1 or 1 becomes 0, and 0 becomes 1).
		setPlayTeamNo = gameStartTeamNo = (gameStartTeamNo == 0) ? 1 : 0;
		// From here on setNo means the coming set; ReturnCharaBench and the later interval steps
		// use this new value.
		setNo++;
		gameState = GameState.SET_INTERVAL;
		gameStateMethod = StateShowSetIntervalEffect;
	}

	public void StateShowSetIntervalEffect()
	{
		restartTime += Time.deltaTime;
		// Waits 3 s when a perfect-set effect exists (its sound is delayed 2 s), otherwise 1.5 s.
		float delay = perfectSetEffect != null ? 3f : 1.5f;
		if (restartTime >= delay)
		{
			restartTime = 0;
			Debug.Log("ハーフタイム表示");
			isStopChara = false;
			isAutoMove = true;
			// Characters are released and auto-moved so they walk to the bench positions that
			// ReturnCharaBench gives them.
			ReturnCharaBench();
			gameStateMethod = StateShowSetInterval;
		}
	}

	/// <summary>
	/// Second interval step: after another 1.5 s the halftime display appears.
	/// </summary>
	public void StateShowSetInterval()
	{
		restartTime += Time.deltaTime;
		if (restartTime >= 1.5f)
		{
			restartTime = 0;
			GameUiManager.Instance.ShowHalfTime();
			gameStateMethod = StateSetInterval;
		}
	}

	public void StateSetInterval()
	{
		restartTime += Time.deltaTime;
		if (restartTime >= 1.5f)
		{
			restartTime = 0;
            // Third step: after 1.5 s the field is reversed for the new set and every character is
            // mirrored to the other end.
            CAC.FM.ReverseField(SetNo);
            Debug.Log ("反対側のコートに移動開始");
			for(int i=0; i<CAC.MCM.CharaList.Length; i++)
			{
				for(int j=0; j<CAC.MCM.CharaList[i].charas.Length; j++)
				{
					// Local X is negated, and world Z is reflected through the center circle: z +
					// (c - z) * 2 = 2c - z. Example: with the center at z 0, a character at z 3
					// moves to z -3.
					CAC.MCM.CharaList[i].charas[j].transform.SetLocalPositionX(CAC.MCM.CharaList[i].charas[j].transform.localPosition.x * -1);
					CAC.MCM.CharaList[i].charas[j].transform.SetPositionZ(CAC.MCM.CharaList[i].charas[j].transform.position.z + ((SingletonCustom<FieldManager>.Instance.GetAnchors().CenterCircle.position.z - CAC.MCM.CharaList[i].charas[j].transform.position.z) * 2f));
					CAC.MCM.CharaList[i].charas[j].UpdateShadowPos();
					CAC.MCM.CharaList[i].charas[j].ShowCharacter(true);
					CAC.MCM.CharaList[i].charas[j].SetAction(null, true, false);
					// Characters become invisible during the swap, and IgnoreObstacleTime lets
					// them get past obstacles for a while.
					CAC.MCM.CharaList[i].charas[j].SettingLayer("InvisibleChara");
					CAC.MCM.CharaList[i].charas[j].IgnoreObstacleTime = 2;
					CAC.MCM.CharaList[i].charas[j].SetActionState (CharacterScript.ActionState.STANDARD);
					CAC.MCM.CharaList[i].charas[j].ResetHalfGame ();
				}
			}
			CAC.MCM.SettingHalfJumpBallPos();
			// Reset to its start delay here; the throw-in setup sets it back to 0.
			throwInDelayTime = THROW_IN_START_DELAY_TIME;
			gameStateMethod = StateFieldChange;
		}
	}

	public void StateFieldChange()
	{
		// Waits for any thrower left from an earlier throw-in to finish moving before the camera
		// turn begins.
		if(thrower != null)
		{
			if(thrower.IsMovePos)
			{
				return;
			}
		}

		restartTime += Time.deltaTime;
		if(restartTime >= 0.5f)
		{
			restartTime = 0;
            // Camera reversal and screen fade both last 1.75 s; the characters become visible
            // again as they start.
            CAC.FM.StartCameraReverseAnimation(1.75f);
            SingletonCustom<GameUiManager>.Instance.Fade(1.75f, 0f);
			for(int i=0; i<CAC.MCM.CharaList.Length; i++)
			{
				for(int j=0; j<CAC.MCM.CharaList[i].charas.Length; j++)
				{
					CAC.MCM.CharaList[i].charas[j].SettingLayer("Character");
				}
			}
			gameStateMethod = StateReverseField;
		}
	}

	public void StateReverseField()
	{
		restartTime += Time.deltaTime;
        // At 0.95 s, around the dark point of the fade, the characters are placed at the next
        // set's start positions and frozen, once only.
        if (!this.isBlackScreenAction && restartTime >= 0.95f)
        {
            isBlackScreenAction = true;
            CAC.MCM.SettingNextSetStartPos();
            isStopChara = true;
        }
        // At 2 s the set number goes to the UI, the field is reversed again for SetNo, and the
        // next set's jump ball sequence starts. isGameStart stays false until play is entered
        // again.
        if (restartTime >= 2.0f)
        {
            CAC.GUM.SetSetNo(SetNo);
            Debug.Log("カメラ反転完了");
            CAC.FM.ReverseField(SetNo);
			isGameStart = false;
            isBlackScreenAction = false;
			StartNextSet();
		}
	}

	/// <summary>
	/// ゲーム終了
	/// </summary>
	private void EndGame()
	{
		Debug.Log("試合終了");
		isStopTime = true;
		// Both fields go to GAME_END_WAIT so StateEndGameWait can hold until the out and safe
		// effects finish.
		gameStateWait = gameState = GameState.GAME_END_WAIT;
		gameStateMethod = StateEndGameWait;
	}

	private void StateEndGameWait()
	{
		if (CAC.Ball.GetTempOutChara () != null)
		{
			return;
		}
		if (outEffect != null)
		{
			if (outEffect.IsViewDisplay ())
			{
				return;
			}
		}
		if (safeEffect != null)
		{
			if (safeEffect.IsViewDisplay ())
			{
				return;
			}
		}

		PlayGameFinishSe();
		isStopChara = true;
		CAC.MCM.CharacterStop();
		AudienceManager.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
		// The max-gauge sound is stopped here, since play has ended.
		AudioManager.Instance.SeStop(AudioManager.SE_INDEX.MAX_GAUGE);
		gameStateWait = GameState.NONE;
		restartTime = 0;
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GAME_SET);
		// The localized end-game effect is not stored; StateGameEnd only counts time.
		Instantiate(Resources.Load(LanguageConvertValue + "EndGameEffect"), effectAnchor.position, Quaternion.identity, effectAnchor);
		gameState = GameState.GAME_END;
		gameStateMethod = StateGameEnd;
	}

	public void StateGameEnd()
	{
		restartTime += Time.deltaTime;
		// After 4.7 s the end callback from Init runs once, and clearing the handler stops all
		// further state work.
		if (restartTime >= 4.7f)
		{
			if (gameEndCallBack != null)
			{
				gameEndCallBack();
			}
			gameStateMethod = null;
		}
	}

	/// <summary>
	/// Marks the match as started, which lets UpdateMethod run the clock. Time resumes only when
	/// _resumeTime is true; otherwise a stopped clock waits for BallContactCharacter.
	/// </summary>
	public void ChangeStateInPlay(bool _resumeTime = false)
	{
		gameState = GameState.IN_PLAY;
		gameStateMethod = StateInPlay;
		isGameStart = true;
		if (_resumeTime)
		{
			isStopTime = false;
		}
	}

	/// <summary>
	/// Nothing to do per frame during play; the clock is handled in UpdateMethod and events come in
	/// through the public methods.
	/// </summary>
	private void StateInPlay()
	{
	}

	bool isFiveSecCheck = false;
	float fiveSecTime = 0;
	int fiveSecTeamNo = 0;

	/// <summary>
	/// 5秒測定開始
	/// </summary>
	/// <param name="_teamNo">5秒測定の対象のチーム</param>
	public void FiveSecStart(int _teamNo)
	{
		// Restarts the holding timer from zero for the given team; UpdateMethod advances it.
		isFiveSecCheck = true;
		fiveSecTime = 0;
		fiveSecTeamNo = _teamNo;
	}

	/// <summary>
	/// 5秒測定停止
	/// </summary>
	public void FiveSecReset()
	{
		// Stops the timer without changing any display; the text keeps its last value until the
		// next update.
		isFiveSecCheck = false;
		fiveSecTime = 0;
	}

	int fivePassCount = 0;

	/// <summary>
	/// 5回パスをカウントする
	/// </summary>
	/// <param name="_teamNo">カウントするチーム</param>
	public void FivePassCountUp(int _teamNo)
	{
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
		{
			return;
		}
		// Another pass by the same team adds to the run; a pass by the other team starts a new run
		// at 1 for that team.
		if (fivePassTeamNo == _teamNo)
		{
			fivePassCount++;
			// Example: team 0's passes bring the count to 1, 2, 3 and 4, showing 3, 2, 1 and 0.
			// The fifth makes 5 > 4, so the foul fires and the count resets to 0, which shows 4
			// again.
			if (fivePassCount > CAN_PASS_COUNT)
			{
				FivePass(_teamNo);
				fivePassCount = 0;
			}
		}
		else
		{
			fivePassCount = 1;
			fivePassTeamNo = _teamNo;
		}
		// The displayed value is the passes left before a foul; the red color applies at 1 or
		// below.
		UpdateFivePassCount(_teamNo, CAN_PASS_COUNT - fivePassCount);
	}

	/// <summary>
	/// 5回パスのカウントをリセットする
	/// </summary>
	public void FivePassCountReset(int _teamNo)
	{
		// fivePassTeamNo is kept, but a count of 0 gives 1 on the next pass by either team.
		fivePassCount = 0;
		UpdateFivePassCount(_teamNo, CAN_PASS_COUNT);
	}

	/// <summary>
	/// ボールがキャラクターに触れたらゲーム時間を再開する
	/// </summary>
	public void BallContactCharacter()
	{
		// Only during live play. This is what starts the clock after a throw-in or kick-off left
		// it stopped.
		if (CheckGameState(GameState.IN_PLAY))
		{
			isStopTime = false;
		}
	}

	/// <summary>
	/// ゲーム中かのチェック
	/// </summary>
	/// <returns><c>true</c>: プレイ中, <c>false</c> それ以外</returns>
	public bool CheckInPlay() { return CheckGameState(GameState.IN_PLAY); }

	/// <summary>
	/// 待機状態かのチェック
	/// </summary>
	/// <returns><c>true</c>: 待機中, <c>false</c> それ以外</returns>
	public bool CheckEndWait() { return ((CheckGameState(GameState.SET_INTERVAL_WAIT) || CheckGameState(GameState.GAME_END_WAIT))); }

	/// <summary>
	/// プレイ可能な状態かのチェック
	/// </summary>
	/// <returns><c>true</c>: プレイ可能, <c>false</c> プレイ不可</returns>
	public bool CheckInPlayOrEndWait() { return CheckInPlay() || CheckEndWait(); }

	/// <summary>
	/// プレイ中でも試合終了でもない状態かのチェック
	/// </summary>
	/// <returns><c>true</c>: スローイン時等, <c>false</c> プレイ中または試合終了 </returns>
	public bool CheckPlayGame() { return !CheckGameState(GameState.IN_PLAY) && !CheckGameState(GameState.GAME_END); }

	/// <summary>
	/// 指定したゲームの状態かのチェック
	/// </summary>
	/// <param name="_gameState">チェックするゲームの状態</param>
	/// <returns><c>true</c>: 指定したゲームの状態中, <c>false</c> それ以外</returns>
	public bool CheckGameState(GameState _gameState) { return gameState == _gameState; }

	/// <summary>
	/// 指定したキャラクターがスローインするキャラかのチェック
	/// </summary>
	/// <param name="_chara">チェックするキャラ</param>
	/// <returns><c>true</c>: スローキャラ, <c>false</c> スローキャラではない</returns>
	public bool CheckThrower(CharacterScript _chara) { return (thrower == _chara); }

	/// <summary>
	/// ボールに行くキャラクターの指定したキャラクターがのチェック
	/// </summary>
	/// <param name="_chara">チェックするキャラ</param>
	/// <returns><c>true</c>: ボールに行くキャラ, <c>false</c> それ以外</returns>
	public bool CheckBallGoToGet(CharacterScript _chara) { return (ballGoToGet == _chara); }

	/// <summary>
	/// ゲームの状態を返す
	/// </summary>
	/// <returns>ゲームの状態</returns>
	public GameState GetGameState() { return gameState; }

	/// <summary>
	/// スローインをしたチームを返す
	/// </summary>
	/// <returns>スローインをしたチーム</returns>
	public int GetSetPlayTeamNo() { return setPlayTeamNo; }

	/// <summary>
	/// 1stハーフでキックオフをするチームを返す
	/// </summary>
	/// <returns>キックオフをするチーム</returns>
	public int GetGameStartTeamNo() { return gameStartTeamNo; }

	/// <summary>
	/// スローインの来た位置を返す
	/// </summary>
	public Vector3 GetSetPlayPos() { return setPlayPos; }

	/// <summary>
	/// 現在のゲームセットの試合時間を返す
	/// </summary>
	public float GetGameTime() { return gameTime; }

	/// <summary>
	/// 5回パスカウントを返す
	/// </summary>
	public int GetFivePassCount() { return fivePassCount; }

	/// <summary>
	/// OUTされたときのデータリストを返す
	/// </summary>
	public OutData[] GetOutDataList() { return outDataList.ToArray (); }

	[HeaderAttribute("ゲーム時間")] [SerializeField] TextMeshPro gameTimeText;
	[HeaderAttribute("ボール所持制限時間")] [SerializeField] TextMeshPro[] keepForFiveTimeText;
	[HeaderAttribute("残りパス回数カウント")] [SerializeField] TextMeshPro[] fivePassCountText;
	[HeaderAttribute("残りパス回数カウント(画面右上シングル用)")] [SerializeField] tk2dSprite fivePassCountSprite;
	/// <summary>
	/// Stored by Init and called once by StateGameEnd when the end sequence finishes.
	/// </summary>
	Action gameEndCallBack;

	/// <summary>
	/// キャラクターが自動で移動するかを返す
	/// </summary>
	public bool IsAutoMove() { return isAutoMove; }

	/// <summary>
	/// キャラクター移動を止めているかのチェック
	/// </summary>
	public bool IsStopChara() { return isStopChara; }

	/// <summary>
	/// 待機状態かのチェック
	/// </summary>
	/// <returns><c>true</c>: 何かの終わるの待っている, <c>false</c> それ以外</returns>
	public bool IsWaitState() { return (gameStateWait != GameState.NONE); }

	/// <summary>
	/// スローキャラクターを返す
	/// </summary>
	/// <returns>スローキャラクター</returns>
	public CharacterScript GetThrower() { return thrower; }

	/// <summary>
	/// 外野キャラ人数を返す
	/// </summary>
	public int GetOutfieldCharaCount(int _teamNo)
	{
		// Outfield size is 8 minus the set score, never below 2. Example: a score of 6 gives 2,
		// and a score of 3 gives 5.
		int setScore = CAC.GUM.GetSetScore(SetNo, _teamNo);
		int ret = 8 - setScore;
		if (ret < 2)
		{
			ret = 2;
		}
		return ret;
	}

	/// <summary>
	/// 内野キャラ人数を返す
	/// </summary>
	public int GetInfieldCharaCount(int _teamNo)
	{
		int setScore = CAC.GUM.GetSetScore(SetNo, _teamNo);
		// The set score is limited to 0 through 6 to give the infield size.
		return Mathf.Clamp(setScore, 0, 6);
	}

	/// <summary>
	/// アウトキャラ人数を返す
	/// </summary>
	public int GetOutCharaCount(int _teamNo)
	{
		int setScore = CAC.GUM.GetSetScore(SetNo, _teamNo);
		// Same 8 - score as the outfield count, but without the minimum of 2.
		return 8 - setScore;
	}

	/// <summary>
	/// スローインすることになるチームを設定する
	/// </summary>
	/// <param name="_teamNo">スローインすることになるチーム番号</param>
	public void SetSetPlayTeamNo(int _teamNo) { setPlayTeamNo =  _teamNo; }

	/// <summary>
	/// ゲーム開始するチームを設定する
	/// </summary>
	/// <param name="_teamNo">ゲーム開始するチーム番号</param>
	public void SetGameStartTeamNo(int _teamNo) { gameStartTeamNo =  _teamNo; }

	/// <summary>
	/// Not read or written anywhere in this class.
	/// </summary>
	bool isFieldChange = false;

	/// <summary>
	/// Parent of every UI effect prefab; Init places it at Y 77 in MULTI mode and Y 55 otherwise.
	/// </summary>
	[HeaderAttribute("UIエフェクトアンカー")] [SerializeField] Transform effectAnchor;
	/// <summary>
	/// References kept so the state methods can poll whether these effects are still on screen and
	/// how much display time is left.
	/// </summary>
	OutEffect outEffect;
	SafeEffect safeEffect;
	FivePassEffect fivePassEffect;
	KeepForFiveEffect keepForFiveEffect;
	ThrowInEffect throwInEffect;
	[HeaderAttribute("クラッカーエフェクト")] [SerializeField] ParticleSystem[] crackerEffect;
	KickOffEffect gameStartEffect;
	EndSetEffect endSetEffect;
	StartSetEffect startSetEffect;
	PerfectSetEffect perfectSetEffect;

	/// <summary>
	/// アウトのエフェクトを再生する
	/// </summary>
	public void PlayOutEffect(int _teamNo = -1)
	{
		// Each call spawns a new instance and replaces the stored reference; with the default -1,
		// no rotation is applied.
		outEffect = ((GameObject)Instantiate(Resources.Load("OutEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < OutEffect >();
		if(_teamNo != -1)
		{
			MultiReverseEffect(outEffect.gameObject, _teamNo);
		}
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.OUT);
	}

	/// <summary>
	/// セーフのエフェクトを再生する
	/// </summary>
	public void PlaySafeEffect(int _teamNo = -1)
	{
		safeEffect = ((GameObject)Instantiate(Resources.Load("SafeEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < SafeEffect >();
		if(_teamNo != -1)
		{
			MultiReverseEffect(safeEffect.gameObject, _teamNo);
		}
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.SAFE);
	}

	/// <summary>
	/// 5回パスのエフェクトを再生する
	/// </summary>
	public void PlayFivePassEffect(int _teamNo = -1)
	{
		fivePassEffect = ((GameObject)Instantiate(Resources.Load("FivePassEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < FivePassEffect >();
		if(_teamNo != -1)
		{
			MultiReverseEffect(fivePassEffect.gameObject, _teamNo);
		}
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.FIVE_PASS);
	}

	/// <summary>
	/// 5秒保持のエフェクトを再生する
	/// </summary>
	public void PlayKeepForFiveEffect(int _teamNo = -1)
	{
		keepForFiveEffect = ((GameObject)Instantiate(Resources.Load("KeepForFiveEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < KeepForFiveEffect >();
		if(_teamNo != -1)
		{
			MultiReverseEffect(keepForFiveEffect.gameObject, _teamNo);
		}
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.KEEP_FOR_FIVE);
	}

	public void PlayKickOffEffect()
	{
		gameStartEffect = ((GameObject)Instantiate(Resources.Load("KickOffEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < KickOffEffect >();
		// Orientation follows setPlayTeamNo, which is 0 for sets after the first (see
		// StartNextSet).
		MultiReverseEffect(gameStartEffect.gameObject, setPlayTeamNo);
	}

	/// <summary>
	/// セット終了エフェクトを再生する
	/// </summary>
	private void PlayEndSetEffect()
	{
		endSetEffect = ((GameObject)Instantiate(Resources.Load(LanguageConvertValue + "EndSetEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < EndSetEffect >();
		endSetEffect.SetSetNo(setNo);
		// Voice index offset by the zero-based number of the set just ended.
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.WIN_SET_1 + setNo);
	}

	/// <summary>
	/// セット開始エフェクトを再生する
	/// </summary>
	private void PlayStartSetEffect()
	{
		startSetEffect = ((GameObject)Instantiate(Resources.Load(LanguageConvertValue + "StartSetEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < StartSetEffect >();
		startSetEffect.SetSetNo(setNo);
	}

	/// <summary>
	/// パーフェクトゲームエフェクトを再生する
	/// </summary>
	public void PlayPerfectSetEffect(int _teamNo = -1)
	{
		perfectSetEffect = ((GameObject)Instantiate(Resources.Load("PerfectSetEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < PerfectSetEffect >();
		if(_teamNo != -1)
		{
			MultiReverseEffect(perfectSetEffect.gameObject, _teamNo);
		}
		// One 2-second delay shared by the effect, the sound effect and the voice so they start
		// together.
		var delay = 2f;
		perfectSetEffect.SetDelay(delay);
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SET_END, false, 0, 1f, 1f, delay);
		AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.PERFECT, false, 0, 1f, 1f, delay);
	}

	/// <summary>
	/// 対戦中に画像を反転させる
	/// </summary>
	/// <param name="_effect">反転させたい画像</param>
	/// <param name="_teamNo">反転前提のチームNo</param>
	private void MultiReverseEffect(GameObject _effect, int _teamNo)
	{
		// Only in MULTI mode, and only for team 1, the effect is turned 180 degrees around Z. Team
		// 0 and single-player effects stay upright.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			if (_teamNo == 1 && _effect != null)
			{
				_effect.transform.SetLocalEulerAnglesZ(180);
			}
		}
	}

	/// <summary>
	/// Releases the ball, hides the cursor and pass circle, and sends every character walking to a
	/// bench spot beside the court.
	/// </summary>
	void ReturnCharaBench()
	{
		if (CAC.MCM.GetHaveBallChara() != null)
		{
			CAC.MCM.GetHaveBallChara().DestroySuperCharaEffect();
		}
		CAC.BM.Release();
		CAC.MCM.ShowCursor(false);
		CAC.MCM.ShowPassCircle(false, -1);
		for (int i = 0; i < CAC.MCM.CharaList.Length; i++)
		{
			for (int j = 0; j < CAC.MCM.CharaList[i].charas.Length; j++)
			{
				Vector3 pos = CAC.FM.GetAnchors().CenterCircle.position;
				// Team 0 goes 0.75 of the half-court length toward negative Z from the center
				// circle, and team 1 toward positive Z.
				pos.z += CAC.FM.GetFieldData().HalfCourtSize.z * 0.75f * (i == 0 ? -1 : 1);
                // The X offset depends on the field's AreaNo. In areas 6 to 9 and 16 the teams sit
                // on opposite X sides at the center line instead.
                switch (CAC.FM.AreaNo)
                {
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 16:
                        if (i == 1)
                        {
                            pos.x -= CAC.FM.GetFieldData().HalfCourtSize.x * 1.0f;
                        }
                        else
                        {
                            pos.x += CAC.FM.GetFieldData().HalfCourtSize.x * 1.0f;
                        }
                        pos.z = CAC.FM.GetAnchors().CenterCircle.position.z;
                        break;
                    case 10:
                        pos.x -= CAC.FM.GetFieldData().HalfCourtSize.x * 1.0f;
                        break;
                    case 12:
                        pos.x -= CAC.FM.GetFieldData().HalfCourtSize.x * 0.9f;
                        break;
                    case 13:
                    case 15:
                        pos.x += CAC.FM.GetFieldData().HalfCourtSize.x * 0.9f;
                        break;
                    default:
                        pos.x += CAC.FM.GetFieldData().HalfCourtSize.x * 1.0f;
                        break;
                }
				// setNo has already been incremented, so this mirror around the center circle's X
				// applies from the interval after the second set onward.
				if(setNo > 1)
				{
					pos.x = CAC.FM.GetAnchors().CenterCircle.position.x + (CAC.FM.GetAnchors().CenterCircle.position.x - pos.x);
				}
                if (CAC.FM.AreaNo == 14)
                {
                    pos.z += UnityEngine.Random.Range(-1.25f, 1.25f);
                }
                else
                {
                    // The integer overload of Random.Range excludes its maximum, so this adds a
                    // whole number from -2 to 1. Area 14 uses a float range of ±1.25.
                    pos.z += UnityEngine.Random.Range(-2, 2);
                }
				CAC.MCM.CharaList[i].charas[j].SettingReturnBench(pos);
            }
		}
	}

	void SettingThrowInPosWhenLineOut(int _posTeamNo, CharacterScript.PositionState _positionState, bool _outGoalLine)
	{
		// IN restarts always search for a thrower. OUT restarts keep a thrower already chosen and
		// search only when there is none.
		if(_positionState == CharacterScript.PositionState.IN ||  thrower == null)
		{
			thrower = CAC.MCM.SearchThrowIn(_posTeamNo, _positionState);
		}
		// The ball's line-out position comes from the thrower's hand-over spot, and the set-play
		// position is the ball's throw-in reset position.
		CAC.BM.GetBall().SetLineOutPos(CAC.FM.GetHandOverBallPos(thrower));
		setPlayPos = CAC.BM.GetBall().GetResetPos(BallManager.BallState.THROW_IN);
		thrower.SetMovePos(setPlayPos, SET_PLAY_INTERVAL, 1.5f);
		// The thrower walks to setPlayPos. StateThrowIn ends the throw-in when this movement
		// reports finished.
		throwInDelayTime = 0;
	}

	void SettingThrowInPosWhenStart(int _posTeamNo)
	{
		// The thrower always comes from setPlayTeamNo, while _posTeamNo only chooses which end
		// line is used.
		thrower = CAC.MCM.SearchThrowIn(setPlayTeamNo, CharacterScript.PositionState.IN);
		ballGoToGet = CAC.MCM.GetBallNearOrderList(setPlayTeamNo, 1);
		setPlayPos = CAC.FM.GetMyEndLine(_posTeamNo).position;
		// The position is moved 0.55 of the thrower's body size past the end line, toward negative
		// Z for team 0 and positive Z for team 1.
		if(_posTeamNo == 0)
		{
			setPlayPos.z -= thrower.GetCharaBodySize() * 0.55f;
		}
		else
		{
			setPlayPos.z += thrower.GetCharaBodySize() * 0.55f;
		}
		// A sideways offset drawn from 2.16 to 5.5 is passed through CalcManager.RandomPlusOrMinus
		// before being added to X.
		setPlayPos.x += CalcManager.RandomPlusOrMinus(UnityEngine.Random.Range(2.16f, 5.5f));
		setPlayPos.y = CAC.Ball.GetDefPos().y;
		CAC.BM.SetBallState(BallManager.BallState.THROW_IN);
		CAC.BM.GetBall().SetLineOutPos(setPlayPos);
		// The ball is made a ghost and reset to the line-out position, and the thrower's collider
		// is moved to the invisible layer while walking there.
		CAC.BM.GetBall().SetGhost(true);
		CAC.BM.GetBall().ResetPos();
		thrower.GetCollider().gameObject.layer = GameDataParams.ConvertLayerNo("InvisibleChara");
		thrower.SetMovePos(setPlayPos, SET_PLAY_INTERVAL, 1.5f, false);
	}

	void StateThrowIn()
	{
		// Runs once per throw-in, unless suppressed after a foul: it spawns the localized throw-in
		// banner and marks it shown, so later frames go to the movement branch.
		if (!isShowSetPlayEffect && !isNotViewThrowInEffect)
		{
			if (!isAutoThrowIn)
			{
				// The banner and voice wait for whatever out or safe effect is still on screen. If
				// both are showing, the safe effect's remaining time is used.
				float delay = 0;
				if (outEffect != null)
				{
					if (outEffect.IsViewDisplay ())
					{
						delay = outEffect.RemainViewDisplayTime ();
					}
				}
				if (safeEffect != null)
				{
					if (safeEffect.IsViewDisplay ())
					{
						delay = safeEffect.RemainViewDisplayTime ();
					}
				}
				throwInEffect = ((GameObject)Instantiate (Resources.Load(LanguageConvertValue + "ThrowInEffect"), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent < ThrowInEffect > ();
				throwInEffect.SetDelay (delay);
				MultiReverseEffect(throwInEffect.gameObject, setPlayTeamNo);
				AudioManager.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.BALL_DEAD, false, 0, 1f, 1f, delay);
			}
			isShowSetPlayEffect = true;
		}
		else
		{
			// When the thrower has arrived, layers are restored, the ball stops being a ghost,
			// play resumes, and the clock restarts.
			if(thrower.IsMovePos == false)
			{
				Debug.Log("移動終了した場合");
				for(int i=0; i<CAC.MCM.CharaList.Length; i++)
				{
					for(int j=0; j<CAC.MCM.CharaList[i].charas.Length; j++)
					{
						CAC.MCM.CharaList[i].charas[j].SettingLayer("Character");
					}
				}
				if(CAC.MCM.IsPlayer(setPlayTeamNo) && !isAutoThrowIn)
				{
					isAutoMove = false;
				}
				CAC.BM.GetBall().SetGhost(false);
				isAutoMove = false;
				isNotViewThrowInEffect = false;
				ChangeStateInPlay();
				thrower.BallDeadEnd();
				isStopTime = false;
			}
			else
			{
				// While the thrower walks out, they get the ball as soon as they do not hold it.
				if(thrower.IsMoveReturn == false)
				{
					if(CAC.MCM.CheckHaveBall(thrower) == false)
					{
						CAC.MCM.ResetHaveBallChara();
						// The dead ball's last touch has given the throw-in; the pick-up is no pass.
						CAC.Ball.SetLastHitChara(null);
						CAC.MCM.CatchBall(thrower);
					}
				}
				else
				{
					// While the thrower is returning, the move is issued again if they are no
					// longer running the move-to-position action.
					if(!thrower.CheckAiAction(thrower.AiMovePos))
					{
						thrower.SetMovePos(setPlayPos, SET_PLAY_INTERVAL, 1.0f, false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns to play without restarting the clock as soon as the thrower has thrown; no code in
	/// this class installs this handler.
	/// </summary>
	void StateThrowInWait()
	{
		if(thrower.IsBallThrow())
		{
			isAutoMove = false;
			ChangeStateInPlay();
		}
	}

	/// <summary>
	/// セット終了時の笛吹くぞ
	/// </summary>
	public void PlayEndSetSe()
	{
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG);
	}

	/// <summary>
	/// ゲーム終了時の笛吹くぞ
	/// </summary>
	public void PlayGameFinishSe()
	{
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG);
	}

	/// <summary>
	/// ゲーム時間を設定する
	/// </summary>
	private void SettingGameTime()
	{
		// Always 300 display seconds; the chosen match length changes only the speed, through
		// gameTimeCorr.
		gameTime = (GAME_TIME_SET * 60);
		UpdateGameTime(gameTime);

	}

	/// <summary>
	/// 現在時間を更新する
	/// </summary>
	/// <param name="_time">現在時間</param>
	private void UpdateGameTime(float _time)
	{
		// Shows minutes and seconds from 60 s upward, then tenths below. Example: 125.4 shows
		// "02:05", and 42.37 shows "42.4".
		if (_time >= 60)
		{
			gameTimeText.text = (((int)(_time / 60)).ToString("D2") + ":" + ((int)(_time % 60)).ToString("D2"));
		}
		else
		{
			gameTimeText.text = _time.ToString("F1");
		}
	}

	/// <summary>
	/// 5秒保持テキストを更新する
	/// </summary>
	/// <param name="_teamNo">対象のチーム</param>
	/// <param name="_time">保持時間</param>
	private void UpdateKeepForFiveTime(int _teamNo, float _time)
	{
		// Index 2 mirrors team 1, so a second display for that team follows it. All other displays
		// reset to a white "5.0".
		for (int i = 0; i < fivePassCountText.Length; i++)
		{
			if (i == _teamNo || i == 2 && _teamNo == 1)
			{
				keepForFiveTimeText[i].text = _time.ToString("F1");
				keepForFiveTimeText[i].color = (_time <= KEEP_BALL_LIMIT_RED) ? Color.red : Color.white;
			}
			else
			{
				keepForFiveTimeText[i].text = KEEP_BALL_LIMIT.ToString("F1");
				keepForFiveTimeText[i].color = Color.white;
			}
		}
	}

	/// <summary>
	/// 5回パステキストを更新する
	/// </summary>
	/// <param name="_teamNo">対象のチーム</param>
	/// <param name="_cnt">パス回数</param>
	private void UpdateFivePassCount(int _teamNo, int _cnt)
	{
		// In MULTI mode there are per-team texts (index 2 mirrors team 1); otherwise one sprite
		// shows the count, chosen by name, for example "text_five_pass_3" for 3.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			for (int i = 0; i < fivePassCountText.Length; i++)
			{
				if (i == _teamNo || i == 2 && _teamNo == 1)
				{
					fivePassCountText[i].text = _cnt.ToString();
					fivePassCountText[i].color = (_cnt <= CAN_PASS_COUNT_RED) ? Color.red : Color.white;
				}
				else
				{
					fivePassCountText[i].text = CAN_PASS_COUNT.ToString();
					fivePassCountText[i].color = Color.white;
				}
			}
		}
		else
		{
			fivePassCountSprite.SetSprite("text_five_pass_" + _cnt);
		}
	}

	public void OutChara(int _teamNo, int _charaNo)
	{
		// Outs are ignored during the set interval and after the match ends.
		if (CheckGameState(GameState.SET_INTERVAL) || CheckGameState(GameState.GAME_END))
		{
			return;
		}
		// Only an infielder who is not already out counts; repeated reports for the same character
		// do nothing.
		if (!CAC.MCM.CharaList[_teamNo].charas[_charaNo].IsOut && !CAC.MCM.CharaList[_teamNo].charas[_charaNo].IsOutfield )
		{
			GameUiManager.Instance.RemoveScore(SetNo, _teamNo, 1);
			AudioManager.Instance.SePlay(AudioManager.SE_INDEX.GET_SCORE);
			if (_teamNo == 0)
			{
				// OutData keeps team 0's character first whichever side was hit, with the last
				// thrower in the other slot.
				AddOutDataList(_teamNo, CAC.MCM.CharaList[_teamNo].charas[_charaNo], CAC.Ball.GetLastThrowChara());
			}
			else
			{
				AddOutDataList(_teamNo, CAC.Ball.GetLastThrowChara(), CAC.MCM.CharaList[_teamNo].charas[_charaNo]);
			}

			// An emptied infield ends the set or the match right away, using the same test as the
			// clock running out, and no out effect or formation change follows.
			if (GameUiManager.Instance.GetSetScore(SetNo, _teamNo) == 0 &&  !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
			{
				CAC.GUM.StopTimeWarningFade();

				if (SetNo < (MaxSetNo - 1) && CAC.GUM.GetWinSetCount(0) != 2 && CAC.GUM.GetWinSetCount(1) != 2)
				{
					EndSet();
				}
				else
				{
					EndGame();
				}
				return;
			}
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
			{
				PlayOutEffect(_teamNo);
			}
			else
			{
				PlayOutEffect();
			}
			// The super gauge goes to the team that made the out, not the team that was hit.
			CAC.MCM.AddSuperGauge((_teamNo == 0) ? 1 : 0, CAC.MCM.GAUGE_OUT_ADD_VALUE);
			// In the tutorial the character simply goes to the outfield, without formation
			// changes.
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
			{
				CAC.MCM.CharaList[_teamNo].charas[_charaNo].GoOutfield(null);
				return;
			}
            int returnCharaNo = 0;
            bool infieldOverride = false;
            // Assumes each team has exactly 8 characters. An outfield character with FormationNo 0
            // who is not out is sent back into the infield to take the hit character's place; if
            // several match, returnCharaNo keeps the last index.
            for (int i = 0; i < 8; i++)
            {
                if (CAC.MCM.CharaList[_teamNo].charas[i].IsOutfield && !CAC.MCM.CharaList[_teamNo].charas[i].IsOut && CAC.MCM.CharaList[_teamNo].charas[i].FormationNo == 0)
                {
                    infieldOverride = true;
                    returnCharaNo = i;
                    CAC.MCM.CharaList[_teamNo].charas[i].GoInfield( CAC.FM.GetWayToInfieldPos(CAC.MCM.CharaList[_teamNo].charas[i]) );
                }
            }
            // Read after the score has been reduced. Example: a score falling to 5 gives 3
            // outfield slots, so the hit character takes slot 2.
            int outfieldCharaCount = GetOutfieldCharaCount(_teamNo);
            CAC.MCM.CharaList[_teamNo].charas[_charaNo].GoOutfield( CAC.FM.GetWayToOutfieldPos(CAC.MCM.CharaList[_teamNo].charas[_charaNo], outfieldCharaCount) );
            if (infieldOverride)
            {
                // The outfielder returning to the infield takes the hit character's infield slot,
                // and the hit character becomes the last outfield slot.
                CAC.MCM.CharaList[_teamNo].charas[returnCharaNo].SetFormation(CAC.MCM.CharaList[_teamNo].charas[_charaNo].FormationNo, CAC.MCM.CharaList[_teamNo].charas[_charaNo].GetFormationAnchor());
                CAC.MCM.CharaList[_teamNo].charas[_charaNo].SetFormation(outfieldCharaCount - 1, CAC.FM.GetOutfieldFormationAnchor(_teamNo, outfieldCharaCount - 1, outfieldCharaCount));
                for (int i = 0; i < 8; i++)
                {
                    if (CAC.MCM.CharaList[_teamNo].charas[i].IsOutfield && i != _charaNo)
                    {
                        // Every other character still marked outfield moves down one slot to close
                        // the gap left at slot 0, then gets the anchor for the new count.
                        int no = CAC.MCM.CharaList[_teamNo].charas[i].FormationNo - 1;
                        CAC.MCM.CharaList[_teamNo].charas[i].SetFormation(no, CAC.FM.GetOutfieldFormationAnchor(_teamNo, no, outfieldCharaCount));
                    }
                }
            }
            else
            {
                CAC.MCM.CharaList[_teamNo].charas[_charaNo].SetFormation(outfieldCharaCount - 1, CAC.FM.GetOutfieldFormationAnchor(_teamNo, outfieldCharaCount - 1, outfieldCharaCount));
                for (int i = 0; i < 8; i++)
                {
                    if (CAC.MCM.CharaList[_teamNo].charas[i].IsOutfield && i != _charaNo)
                    {
                        // With no one returning, the other outfielders keep their slot numbers but
                        // get anchors recomputed for the larger outfield.
                        CAC.MCM.CharaList[_teamNo].charas[i].SetFormationAnchor( CAC.FM.GetOutfieldFormationAnchor(_teamNo, CAC.MCM.CharaList[_teamNo].charas[i].FormationNo, outfieldCharaCount) );
                    }
                }
            }
		}
	}

	private void AddOutDataList(int _outTeamNo, CharacterScript _team0Chara, CharacterScript _team1Chara)
	{
		// Elapsed display seconds in the set, rounded down. Example: a remaining 212.6 gives
		// floor(300 - 212.6) = 87.
		int time = Mathf.FloorToInt(GAME_TIME_SET * 60f - gameTime);
		OutData data = new OutData(setNo + 1, time, _outTeamNo, _team0Chara, _team1Chara);
		outDataList.Add(data);
	}

	/// <summary>
	/// Only the safe effect is oriented by team in MULTI mode; the sound, tap-data reset and super
	/// gauge bonus go to the team that made the safe.
	/// </summary>
	public void SafeChara(int _teamNo, int _charaNo)
	{
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
		{
			PlaySafeEffect(_teamNo);
		}
		else
		{
			PlaySafeEffect();
		}
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SAFE);
		CAC.CM.ResetTapData(_teamNo);
        CAC.MCM.AddSuperGauge(_teamNo, CAC.MCM.GAUGE_SAFE_ADD_VALUE);
	}

	public string LanguageConvertValue {
		get {
			// Folder prefix for Resources.Load. Example: in a non-Japanese setting the end-set
			// effect loads from "English/EndSetEffect".
			return GameUiManager.Instance.IsNotJapanese ? "English/" : "";
		}
	}

	/// <summary>
	/// チュートリアル用の初期化
	/// </summary>
	public void TutorialInit()
	{
		// Repeats Init's reset but uses the single-player anchor height, skips the kick-off
		// sequence, and does not set a state handler or end callback.
		isGameStart = false;
		settingGameTime = GameSaveData.GetSelectMatchTimeNum();
		settingSetNum = GameSaveData.GetSelectSetNum();
		gameTimeText.text = "5:00";
		gameTimeCorr = GAME_TIME_TOTAL / settingGameTime;
		SettingGameTime();
		gameStartTeamNo = -1;
		setNo = 0;
		CAC.GUM.SetSetNo(setNo);
		effectAnchor.SetLocalPositionY(55);
		outDataList = new List < OutData > ();
		isStopTime = true;
		isAutoMove = false;
		// The tutorial starts directly in play with the clock stopped, until BallContactCharacter
		// or ChangeStateInPlay(true) starts it.
		gameState = GameState.IN_PLAY;
	}

	/// <summary>
	/// チュートリアル用の更新
	/// </summary>
	public void TutorialUpdate()
	{
		// The tutorial uses the same per-frame clock, timers and handler dispatch as a normal
		// match.
		UpdateMethod();
	}

	/// <summary>
	/// チュートリアル中のゲームの有効/無効を切り替える
	/// </summary>
	/// <param name="_active">有効にするかのフラグ</param>
	public void TutorialGameActive(bool _active)
	{
		// Switching off freezes characters and moves to GAME_END, which makes OutChara and the
		// IN_PLAY-only entry points ignore events.
		isStopChara = !_active;
		gameState = _active ? GameState.IN_PLAY : GameState.GAME_END;
	}
}
