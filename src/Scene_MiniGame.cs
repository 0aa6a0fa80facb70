/*
 * Runs the kick mini game as a state machine on StateBaseClass. It moves from a start dialog
 * through a short camera move and a wait for the character's kick to the shot, then to the result
 * after a ball drop plus two seconds or after eight seconds of shooting. Starting the game writes
 * the current time to PlayerPrefs, and a five-hour cooldown from that time decides whether the
 * dialog shows the wait message, which Update refreshes about once a second. MiniGameResult reads
 * the score through GetTotalPoint, which sums the hit targets.
 */
using UnityEngine;
using TMPro;

public class Scene_MiniGame : StateBaseClass {

    #region 変数

    [SerializeField, Header("カメラアンカー")] Transform cameraRoot = null;
    [SerializeField, Header("カメラ")] Camera mainCamera = null;
    [SerializeField, Header("カメラアンカー")] Transform[] cameraMoveAnchor = null;
    [SerializeField, Header("スタートダイアログ")] GameObject startDialog = null;
    [SerializeField, Header("スタートキャラアンカー")] Transform startCharaAnchor = null;
    [SerializeField, Header("時間確認ダイアログ")] GameObject timeCheckDialog = null;
    [SerializeField, Header("残り時間テキスト")] TextMeshPro timeText = null;
    [SerializeField, Header("キャラ")] MiniGameCharacter character = null;
    [SerializeField, Header("ボール")] MiniGameBall ballObj = null;
    [SerializeField, Header("ターゲット")] MiniGameTarget[] targetObj = null;
    [SerializeField, Header("リザルト")] MiniGameResult miniGameResult = null;

    const float SHOOT_POWER = 1.7f;
    bool isBallDrop = false;
    /// <summary>
    /// Seconds left until the next refresh of the cooldown text.
    /// </summary>
    float updateCount = 0f;

    public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
    public static double PREF_MINIGAME_TIME_SPAN = 18000d;//5時間

    Vector3[] targetPos;
    int MIN_POINT = 50;

    #endregion

    #region シーン関係

    /// <summary>
    /// Registers LayerEnd as the current layer's close callback first, which IsActive later checks.
    /// </summary>
    public override void Resume() {
        OpenLayer();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        // Leaves the mini game BGM alone if it is already playing, so returning here does not
        // restart it.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MINIGAME))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop();

            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MINIGAME, true, 0f, 0.75f);
        }

        ResetScene();
    }

    void LayerEnd(SceneManager.LayerCloseType _closeType) {
        ReturnScene();
    }

    void OpenLayer() {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// Delegate equality compares target and method, so this is true only while this instance's
    /// LayerEnd is the current layer's close callback.
    /// </summary>
    public bool IsActive() {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    #endregion

    void ReturnScene() {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
    }

    void Update() {
        base.Update();

        // Limits the cooldown check to about once per second instead of every frame.
        if (updateCount > 0f) {
            updateCount -= Time.deltaTime;
        } else {

            updateCount = 1f;

            //遊べる
            if (CheckTime() == true)
            {
                timeCheckDialog.SetActive(false);
            }
            //遊べない
            else
            {
                //時間
                System.TimeSpan timeSpan = GetSaveTime().AddSeconds(PREF_MINIGAME_TIME_SPAN) - System.DateTime.Now;
                // Remaining time is the saved time plus 18000 s minus now. For example, 9015 s
                // after starting, 8985 s remain and it shows 02:29:45.
                timeText.text = "遊べるまであと" + string.Format("{0:D2}", timeSpan.Hours) + ":"  + string.Format("{0:D2}", timeSpan.Minutes) + ":"  + string.Format("{0:D2}", timeSpan.Seconds);
            }
        }
    }

    void ResetScene() {
        SetState(StateStartDialogInit, StateStartDialog);
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TRAIN_PANEL);
    }

    public void StateStartDialogInit() {

        MoveCamera(CameraType.START);

        //ダイアログ
        timeCheckDialog.gameObject.SetActive(false);
        startDialog.SetActive(true);
        SingletonCustom<CharacterManager>.Instance.Show(1,startCharaAnchor.position, CharacterManager.FaceType.NORMAL,1.05f);
        // The time dialog is only turned on here; Update turns it off again once the cooldown has
        // passed.
        if (CheckTime())
        {
        }
        else
        {
            timeCheckDialog.SetActive(true);
        }

        character.Init();

    }

    public void StateStartDialog() {}

    public void StateStartInit() {
        Debug.Log("StateStartInit");
        //ダイアログ
        startDialog.SetActive(false);
        SingletonCustom<CharacterManager>.Instance.Hide(0f);

        MoveCamera(CameraType.KICK_CHECK, 0f, 0.5f);
    }

    /// <summary>
    /// Waits out the 0.5 s camera move started in StateStartInit before allowing the kick.
    /// </summary>
    public void StateStart() {
        if (mStateTime >= 0.5f)
        {
            SetState(StateKickCheckInit, StateKickCheck);
        }
    }

    public void StateKickCheckInit() {
        Debug.Log("StateKickCheckInit");
        // Lets the character begin its throw; StateKickCheck then polls for the kick.
        character.IsThrowStart = true;
    }

    public void StateKickCheck() {
        if (character.IsBallKick() == true)
        {
            SetState(StateShootInit, StateShoot);
        }
    }

    public void StateShootInit() {
        Debug.Log("StateShootInit");
        MoveCamera(CameraType.SHOOT, 0f, 0.25f);
    }

    /// <summary>
    /// A drop switches to StateBallDrop, which goes to the result after 2 s. Without a drop, the
    /// result follows after 8 s in this state.
    /// </summary>
    public void StateShoot() {
        if (ballObj.IsDrop) {
            SetState(StateBallDropInit, StateBallDrop);
        }

        if (mStateTime >= 8f) {
            SetState(StateResultInit, StateResult);
        }
    }

    public void StateBallDropInit() {
    }

    public void StateBallDrop() {
        if (mStateTime >= 2f) {
            SetState(StateResultInit, StateResult);
        }
    }

    /// <summary>
    /// Only the first call resets the state timer; later calls leave it running.
    /// </summary>
    public void BallDrop() {
        if (!isBallDrop) {
            mStateTime = 0f;
        }
        isBallDrop = true;
    }

    #region 結果
    
    public void StateResultInit() {
        Debug.Log("StateResultInit");
        miniGameResult.ShowResult();
    }

    public void StateResult() {

        // Pressing S on the result screen reloads the mini game scene.
        if (Input.GetKeyDown(KeyCode.S)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME);
        }
    }

    #endregion

    #region 制限時間

    /// <summary>
    /// Playable once at least PREF_MINIGAME_TIME_SPAN seconds have passed since the saved start
    /// time.
    /// </summary>
    bool CheckTime() {
        //経過時間
        if ((System.DateTime.Now - GetSaveTime()).TotalSeconds >= PREF_MINIGAME_TIME_SPAN) {
            return true;
        }

        return false;
    }

    System.DateTime GetSaveTime() {
        //エラー防止に一応ここでも指定
        var dateTime = new System.DateTime(2000, 1, 1, 16, 32, 0, System.DateTimeKind.Local);
        string saveTimeBinaryString = dateTime.ToBinary().ToString();

        // The saved value is a DateTime.ToBinary number stored as a string, the same form
        // ClickStartButton writes.
        return System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(PREF_MINIGAME_SAVE_TIME, saveTimeBinaryString)));
    }

    #endregion

    #region カメラ

    public enum CameraType {
        START,
        KICK_CHECK,
        SHOOT,
        RESULT
    }

    /// <summary>
    /// START uses anchor 0 and every other type uses anchor 1, so cameraMoveAnchor needs at least
    /// two entries.
    /// </summary>
    public void MoveCamera(CameraType _type, float _delayTime = 0f, float _moveTime = 0f, iTween.EaseType _easeType = iTween.EaseType.linear) {

        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;

        switch (_type) {
            case CameraType.START:
                pos = cameraMoveAnchor[0].localPosition;
                rot = cameraMoveAnchor[0].localRotation.eulerAngles;
                break;
            case CameraType.KICK_CHECK:
                pos = cameraMoveAnchor[1].localPosition;
                rot = cameraMoveAnchor[1].localRotation.eulerAngles;
                break;
            case CameraType.SHOOT:
                pos = cameraMoveAnchor[1].localPosition;
                rot = cameraMoveAnchor[1].localRotation.eulerAngles;
                break;
            case CameraType.RESULT:
                pos = cameraMoveAnchor[1].localPosition;
                rot = cameraMoveAnchor[1].localRotation.eulerAngles;
                break;
        }

        // Moves the camera root in local space and, separately, rotates the camera itself about
        // its local x axis only.
        iTween.MoveTo(cameraRoot.gameObject, iTween.Hash(
            "position", pos,
            "delay", _delayTime,
            "time", _moveTime,
            "islocal", true,
            "easetype", _easeType
        ));

        iTween.RotateTo(mainCamera.gameObject, iTween.Hash(
            "x",rot.x,
            "delay",_delayTime,
            "time",_moveTime,
            "islocal", true,
            "easetype",_easeType
        ));
    }

    #endregion

    #region ポイント

    /// <summary>
    /// Sums the points of targets whose IsHit is set and raises the total to at least MIN_POINT.
    /// For example, no hits gives 50, and hits worth 100 and 300 give 400.
    /// </summary>
    public int GetTotalPoint() {
        int allPoint = 0;

        for (int i = 0; i < targetObj.Length; i++) {
            if (targetObj[i].IsHit) {
                allPoint += targetObj[i].GetPoint();
            }
        }

        if (allPoint < MIN_POINT) {
            allPoint = MIN_POINT;
        }

        return allPoint;
    }

    #endregion


    #region ボタン

    public void ClickStartButton() {

        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
        {
            return;
        }

        // Starting also records the current time, which begins the five-hour cooldown checked by
        // CheckTime.
        SetState(StateStartInit, StateStart);

        var dateTime = System.DateTime.Now;

        PlayerPrefs.SetString(PREF_MINIGAME_SAVE_TIME, dateTime.ToBinary().ToString());
        
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //ダイアログ戻るボタン
    public void ClickReturnBtn() {
        // Acts only while this scene's close callback is the current one.
        if (!IsBtnActive()) {
            return;
        }
        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    bool IsBtnActive() {
        return IsActive();
    }

    #endregion


    #region デバッグ

    /// <summary>
    /// Same as the start button but records no time, so the cooldown is unchanged.
    /// </summary>
    public void ClickDebugButton() {

        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
        {
            return;
        }

        SetState(StateStartInit, StateStart);
        
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Reloads the mini game scene unless a fade is in progress.
    /// </summary>
    public void ClickDebugRetryButton() {

        if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() )
        {
            return;
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion
}
