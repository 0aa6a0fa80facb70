/*
 * Drives the mini-game scene as a state machine with a play cooldown kept in PlayerPrefs. Resume
 * shows the start dialog at the START camera pose. The start button saves the current time and
 * enters the start state, which moves to pitching after two seconds and resumes the game. Once a
 * second UpdateMethod compares the clock with the saved time and either prints the remaining wait
 * or hides the time dialog. MoveCamera tweens the camera's parent to fixed poses.
 */
using UnityEngine;

/// <summary>
/// ミニゲームマネージャ
/// </summary>
public class MiniGameManager : StateBaseClass
{
    /// <summary>
    /// RESULT has no case in MoveCamera, so passing it moves the rig to local origin with zero
    /// rotation.
    /// </summary>
    public enum CameraType
    {
        START,      //スタート
        BATTER,     //バッター
        HIT,        //ヒット
        CAMERA_DIRECTION,//カメラ演出
        RESULT,  //結果
    }

    [SerializeField, Header("カメラ")]
    private Camera mainCamera;
    [SerializeField, Header("スタートダイアログ")]
    private GameObject startDialog;
    [SerializeField, Header("スタートキャラアンカー")]
    private Transform startCharaAnchor;
    [SerializeField, Header("時間確認ダイアログ")]
    private GameObject timeCheckDialog;
    [SerializeField, Header("残り時間テキスト")]
    private TMPro.TextMeshPro timeText;
    private bool isStopGame;
    private bool isResult;
    /// <summary>
    /// Seconds until the next cooldown check; it starts at 0, so the first UpdateMethod checks at
    /// once.
    /// </summary>
    private float updateCount;

    public Vector2 TouchScale { get; set; }
    public bool IsWait { get; set; }
    public int ServeRacketNo { get; set; }

    public int SingleAreaNum { get; set; }


    public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
    /// <summary>
    /// Cooldown length in seconds: 300 * 60 = 18000.
    /// </summary>
    public static double PREF_MINIGAME_TIME_SPAN = 300 * 60;

    /// <summary>
    /// シーン再開処理
    /// </summary>
    public override void Resume()
    {
        base.Resume();

        //セット状態
        MoveCamera(CameraType.START);
        SetState(StateStartDialogInit, StateStartDialog);
    }

    public override void UpdateMethod()
    {
        base.UpdateMethod();

        // Throttles the check to about once a second, since the counter is reset to 1.0 only after
        // it has run down.
        if (updateCount > 0)
        {
            updateCount -= Time.deltaTime;
        }
        else
        {
            updateCount = 1.0f;
            if (!CheckTime())
            {
                // Remaining wait = save time + 18000 s − now; e.g. saved at 12:00:00 and now
                // 13:15:30 gives 03:44:30. Only Hours, Minutes and Seconds are printed, each
                // padded to two digits.
                var span = GetSaveTime().AddSeconds(PREF_MINIGAME_TIME_SPAN) - System.DateTime.Now;
                timeText.text = "遊べるまであと" + string.Format("{0:D2}",span.Hours) + ":" + string.Format("{0:D2}", span.Minutes) + ":" + string.Format("{0:D2}", span.Seconds);
            }
            else
            {
                // While the cooldown has passed, this hide is repeated every second.
                timeCheckDialog.SetActive(false);
            }
        }
    }

    private void StateStartDialogInit()
    {
        //ポーズ
        StopGame();

        //UI更新
        timeCheckDialog.gameObject.SetActive(false);
        startDialog.SetActive(true);

        //キャラ登場
        SingletonCustom<CharacterManager>.Instance.Show(1, startCharaAnchor.position);


        //時間チェック
        if (CheckTime())
        {

        }
        else
        {
            // Shown over the start dialog while the cooldown runs; UpdateMethod fills its text and
            // hides it once time is up.
            timeCheckDialog.gameObject.SetActive(true);
        }
    }

    private void StateStartDialog()
    {

    }

    private void StateStartInit()
    {
        startDialog.SetActive(false);
        // Removes the character shown by the start dialog init.
        SingletonCustom<CharacterManager>.Instance.Hide();

        //カメラ移動
        MoveCamera(CameraType.BATTER, 1, 0.5f);
    }

    private void StateStart()
    {
        // The BATTER move started in the init has a 1 s delay and a 0.5 s duration, so it is done
        // before pitching begins at 2 s.
        if (mStateTime >= 2.0f)
        {
            SetState(StateBallPitchInit, StateBallPitch);
            ResumeGame();
        }
    }

    private void StateBallPitchInit()
    {
        // Same BATTER pose, re-tweened with a short 0.03 s delay over 0.7 s with ease-out.
        MoveCamera(CameraType.BATTER, 0.03f,0.7f,iTween.EaseType.easeOutQuad);
    }

    private void StateBallPitch()
    {

    }

    private void StateHitCheckInit()
    {

    }

    private void StateHitCheck()
    {

    }

    private void StateCameraDirectionInit()
    {
        MoveCamera(CameraType.CAMERA_DIRECTION,0, 1.5f, iTween.EaseType.easeOutQuad);
    }

    private void StateCameraDirection()
    {
        // Waits 2 s, which covers the 1.5 s camera move begun in the init.
        if (mStateTime >= 2.0f)
        {
            SetState(StateResultInit, StateResult);
        }
    }

    private void StateRouletteInit()
    {
    }

    private void StateRoulette()
    {
    }

    private void StateResultInit()
    {
    }

    private void StateResult()
    {

    }

    private void DelayHideTextEffect()
    {

    }

    /// <summary>
    /// ゲームの一時停止
    /// </summary>
    public void StopGame()
    {
        isStopGame = true;
    }

    /// <summary>
    /// ゲーム再開
    /// </summary>
    public void ResumeGame()
    {
        isStopGame = false;
    }

    /// <summary>
    /// ゲームストップ
    /// </summary>
    /// <returns></returns>
    public bool IsStopGame()
    {
        return isStopGame;
    }

    /// <summary>
    /// カメラの移動
    /// </summary>
    /// <param name="_type">カメラタイプ</param>
    /// <param name="_delayTime">遅延時間</param>
    /// <param name="_moveTime">移動時間</param>
    /// <param name="_easeType">イージングタイプ</param>
    public void MoveCamera(CameraType _type,float _delayTime = 0.0f, float _moveTime = 0, iTween.EaseType _easeType = iTween.EaseType.linear)
    {
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;
        bool isLocal = true;

        switch (_type)
        {
            case CameraType.START:
                pos = new Vector3(0, 28.94f, -0.33f);
                rot = new Vector3(5.0f, 0.0f, 0);
                break;
            case CameraType.BATTER:
                pos = new Vector3(0, 18.67f, -4.5f);
                rot = new Vector3(-22.546f, 0.0f, 0);
                break;
            case CameraType.HIT:
                pos = new Vector3(0, 13.2f, -2.9f);
                rot = new Vector3(70.688f, 0.0f, 0);
                break;
            case CameraType.CAMERA_DIRECTION:
                // World space here: pos starts at zero, so the target is the world point (0,1,-1),
                // and the Y angle below is set in world axes.
                pos += new Vector3(0, 1.0f, -1.0f);
                rot = new Vector3(45.0f, 0.0f, 0);
                isLocal = false;
                break;
        }

        //カメラ移動
        iTween.MoveTo(mainCamera.transform.parent.gameObject, iTween.Hash("position", pos,"delay",_delayTime, "time", _moveTime, "islocal", isLocal,"easetype", _easeType));
        // Y rotation is applied at once, not tweened; every pose uses Y = 0.
        if (isLocal)
        {
            mainCamera.transform.parent.SetLocalEulerAnglesY(rot.y);
        }
        else
        {
            mainCamera.transform.parent.SetEulerAnglesY(rot.y);
        }
        // Only X is tweened, with the same delay, time and easing as the move so both finish
        // together.
        iTween.RotateTo(mainCamera.transform.parent.gameObject, iTween.Hash("x", rot.x,"delay",_delayTime, "time", _moveTime, "islocal", isLocal,"easetype", _easeType));
    }

    /// <summary>
    /// 現在のステージカメラの取得
    /// </summary>
    /// <returns></returns>
    public Camera GetStageCamera()
    {
        return mainCamera;
    }

    /// <summary>
    /// 結果フラグの設置
    /// </summary>
    /// <param name="_flg"></param>
    public void SetResultFlg(bool _flg)
    {
        isResult = _flg;
    }

    /// <summary>
    /// 結果フラグの取得
    /// </summary>
    /// <returns></returns>
    public bool IsResult()
    {
        return isResult;
    }

    public void ClickTitleButton()
    {
        //フェード中拒否
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            // Clicks during a fade are ignored, so repeated clicks do not start another scene
            // change.
            return;
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickStartButton()
    {
        //フェード中拒否
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        // The game starts and its start time is saved. This begins a new five-hour cooldown.
        SetState(StateStartInit, StateStart);
        System.DateTime thisday = System.DateTime.Now;
        // Stored as the ToBinary value written as a decimal string; GetSaveTime reverses this with
        // Convert.ToInt64 and FromBinary.
        PlayerPrefs.SetString(PREF_MINIGAME_SAVE_TIME, thisday.ToBinary().ToString());

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }


    public void ClickPauseButton()
    {
        //フェード中拒否
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        // Goes to the title scene in the same way as the title button.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private bool CheckTime()
    {
        // True once at least 18000 s have passed since the saved time; with no saved key the fixed
        // default in GetSaveTime is long past, so play is allowed.
        if ((System.DateTime.Now - GetSaveTime()).TotalSeconds >= PREF_MINIGAME_TIME_SPAN)
        {
            return true;
        }

        return false;
    }

    private System.DateTime GetSaveTime()
    {
        // Fallback when the key is missing: a fixed local time in 2000, encoded the same way as a
        // saved value.
        string bin = (new System.DateTime(2000, 1, 1, 16, 32, 0, System.DateTimeKind.Local)).ToBinary().ToString();
        // A stored string that is not an integer makes Convert.ToInt64 throw.
        return System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(PREF_MINIGAME_SAVE_TIME, bin)));
    }

    public void ClickDebugButton()
    {
        //フェード中拒否
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        // Returns to the start dialog without writing a new save time.
        SetState(StateStartDialogInit, StateStartDialog);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
