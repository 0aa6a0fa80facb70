/*
 * Drives the in-game HUD for a two-team match as a scene singleton. Init lays the UI out for
 * single or multi mode, and UpdateMethod steps the time-warning overlay by Time.deltaTime and
 * shows the pass and hold-limit markers beside whichever team has, or last had, the ball. Per-set
 * scores live in three parallel [set, team] tables that InitScore sizes from the saved set count
 * and fills with 8. RemoveScore counts those tables down, and the getters derive totals, set wins
 * and perfect results from them. Half-time screens, the nice-catch popup, a screen fade and the
 * hit, homerun and strikeout counters are driven by separate calls, some through coroutines that
 * act after a delay.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class GameUiManager : SingletonCustom<GameUiManager>
{
    [SerializeField]
    [Header("デバッグボタン")]
    Transform debugBtn;

    [SerializeField]
    [Header("落書きデバッグボタン")]
    Transform deskGraffitiDebugBtn;

    [SerializeField]
    [Header("ポーズボタン")]
    Transform pauseBtn;

    [SerializeField]
    [Header("表裏画像")]
    tk2dSprite gameType;

    [SerializeField]
    [Header("クォーター番号")]
    TextMeshPro quarterNo;

    [SerializeField]
    [Header("時間背景画像")]
    tk2dSprite timeBack;

    [SerializeField]
    [Header("UIオブジェクト")]
    Transform uiObject;

    [SerializeField]
    [Header("対戦用UIアンカー")]
    Transform multiUiAnchor;

    [SerializeField]
    [Header("プレイヤーマーク")]
    GameObject[] playerMark;

    [SerializeField]
    [Header("フェード")]
    tk2dSpriteController fade;

    [SerializeField]
    [Header("ハーフタイム画像")]
    tk2dSprite halfTimeTex;

    [SerializeField]
    [Header("スコアオブジェクト")]
    GameObject halfTimeScoreObj;

    [SerializeField]
    [Header("ハイフン")]
    tk2dSpriteController halfTimeHyphen;

    [SerializeField]
    [Header("ボール所持制限時間アンカー")]
    GameObject[] keepForFiveNameAnchor;

    [SerializeField]
    [Header("残りパス回数カウントアンカー")]
    GameObject[] fivePassNameAnchor;

    [SerializeField]
    [Header("残りパス回数カウントアンカー(画面右上シングル用)")]
    GameObject fivePassSingleAnchor;

    [SerializeField]
    [Header("ナイスキャッチUI表示")]
    NiceCatchUI[] niceCatchUI;

    [SerializeField]
    [Header("制限時間")]
    TimeLimitGauge timeLimitGauge;


    bool isChangeScoreColor;

    /// <summary>
    /// Round counters for the own side, raised by the Add*Num methods and read by the Get*Num
    /// methods; InitScore does not touch them.
    /// </summary>
    int roundMyHitNum;
    int roundMyHomerunNum;
    int roundMyStruckOutNum;   // 三振

    /// <summary>
    /// Matching counters for the opposing side, selected when the flag passed to the Add and Get
    /// methods is false.
    /// </summary>
    int roundEnemyHitNum;
    int roundEnemyHomerunNum;
    int roundEnemyStruckOutNum;

    [SerializeField]
    [Header("選手マーク矢印マネージャー")]
    CharaMarkArrowManager charaMarkArrowManager;

    [SerializeField]
    [Header("ジャンプボールヘルプ")]
    JumpBallHelpManager jumpBallHelpManager;

    /// <summary>
    /// States of the pulsing time-warning overlay: FADE_IN and FADE_OUT loop while the warning is
    /// on, and STOP drains it to zero before it settles in NONE.
    /// </summary>
    enum TimeWarningFadeState
    {
        NONE,
        FADE_IN,
        FADE_OUT,
        STOP
    }

    /// <summary>
    /// timeWarningFadeTime is the 0..1 factor applied to the default alpha captured in Init, not a
    /// time in seconds.
    /// </summary>
    TimeWarningFadeState timeWarningFadeState;
    float timeWarningFadeTime;
    float timeWarningFadeDefAlpha;

    /// <summary>
    /// Seconds for a full 0-to-1 swing; each frame the factor moves by deltaTime divided by this
    /// value.
    /// </summary>
    [SerializeField]
    [Header("時間警告フェード時間")]
    float TIME_WARNING_FADE_TIME = 0.5f;

    /// <summary>
    /// Floor for the factor during FADE_OUT, so the overlay never fully disappears while the
    /// warning is on.
    /// </summary>
    float timeWarningFadeMinAlpha = 0.35f;

    [SerializeField]
    [Header("時間警告フェード")]
    tk2dSpriteController timeWarningFade;

    /// <summary>
    /// True between StartTimeWarningFade and StopTimeWarningFade; the fade states read it to decide
    /// whether to loop or stop.
    /// </summary>
    bool isTimeWarningFade;

    /// <summary>
    /// Full school names, filled by SetSchoolName; the half-time texts show them unshortened.
    /// </summary>
    string[] schoolName = new string[2];

    [SerializeField]
    [Header("学校名テキスト")]
    TextMeshPro[] schoolNameText = new TextMeshPro[2];

    [SerializeField]
    [Header("プレイヤースコア")]
    TextMeshPro[] playerScore = new TextMeshPro[2];

    [SerializeField]
    [Header("ハーフタイムの学校名テキスト")]
    TextMeshPro[] halfTimeSchoolNameText = new TextMeshPro[2];

    /// <summary>
    /// Horizontal offset between score digits on the half-time screen; a three-digit score uses
    /// twice this value.
    /// </summary>
    float SCORE_TEXT_SPACE = 83.5f;

    [SerializeField]
    [Header("スコアアンカー")]
    Transform[] scoreAnchor = new Transform[2];

    [SerializeField]
    [Header("ハーフタイムのプレイヤー0スコア")]
    tk2dSpriteController[] halfTimeScorePlayer0 = new tk2dSpriteController[2];

    [SerializeField]
    [Header("ハーフタイムのプレイヤー1スコア")]
    tk2dSpriteController[] halfTimeScorePlayer1 = new tk2dSpriteController[2];

    /// <summary>フォースキープ＆フォーパスのマルチ時のローカル座標</summary>
    Vector3 KFF_MULTI_LOCAL_POS = new Vector3(-40, 0, 0);

    /// <summary>
    /// スコア用変数
    /// <para>[0]第1セット [1]第2セット [2]第3セット</para>
    /// </summary>
    int[,] score = new int[3, 2];

    /// <summary>
    /// 前回スコア用変数
    /// <para>[0]第1セット [1]第2セット [2]第3セット</para>
    /// </summary>
    int[,] scorePrev = new int[3, 2];

    /// <summary>
    /// スコア用変数
    /// <para>[0]第1セット [1]第2セット [2]第3セット</para>
    /// </summary>
    int[,] realScore = new int[3, 2];

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Scores must exist before anything reads them, and school names must be set before
        // ShowHalfTime copies them.
        InitScore();
        SetSchoolName();

        if (IsMulti)
        {
            // In multi mode the whole UI is reparented under the multi anchor and its local
            // transform is zeroed, so the UI follows the anchor's placement.
            uiObject.SetParent(multiUiAnchor);

            uiObject.SetLocalPosition(0, 0, 0);
            uiObject.SetLocalEulerAngles(0, 0, 0);
            // The pause button is mirrored to the anchor's X position with the sign flipped and
            // turned 90 degrees to match the rotated layout.
            pauseBtn.SetLocalPosition(-multiUiAnchor.localPosition.x, multiUiAnchor.localPosition.y, pauseBtn.localPosition.z);
            pauseBtn.SetEulerAnglesZ(90);

            // The debug button is placed at the pause button's world position first, then moved
            // 150 units up in local space, so it always sits beside the pause button.
            debugBtn.position = pauseBtn.position;
            debugBtn.AddLocalPositionY(150);
            debugBtn.SetEulerAnglesZ(90);

            for (int i = 0; i < playerMark.Length; i++)
            {
                playerMark[i].SetActive(true);
            }

            // This object and the controller manager move down 60 while the warning overlay moves
            // up 60.
            transform.AddLocalPositionY(-60);
            SingletonCustom<ControllerManager>.Instance.transform.AddLocalPositionY(-60);
            timeWarningFade.transform.AddLocalPositionY(60);
        }

        // Single play shows one pass counter at the top right; multi play uses one counter per
        // team instead.
        fivePassSingleAnchor.SetActive(!IsMulti);
        for (int i = 0; i < fivePassNameAnchor.Length; i++)
        {
            fivePassNameAnchor[i].SetActive(IsMulti);
        }

        for (int i = 0; i < keepForFiveNameAnchor.Length; i++)
        {
            keepForFiveNameAnchor[i].transform.localPosition = IsMulti ? KFF_MULTI_LOCAL_POS : Vector3.zero;
        }

        // Network matches hide the pause button.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            pauseBtn.gameObject.SetActive(false);
        }

        // Sprite names get a language suffix through LanguageConvertValue, so "text_first_half"
        // becomes "text_first_half_english" outside Japanese.
        gameType.SetSprite("text_first_half" + LanguageConvertValue);

        deskGraffitiDebugBtn.gameObject.SetActive(CAC.FM.AreaNo == 1);

        charaMarkArrowManager.Init();
        jumpBallHelpManager.Init();
        // The default alpha is captured before any fade runs, because UpdateTimeWarningFade
        // overwrites ColorA with this value times the fade factor.
        timeWarningFadeDefAlpha = timeWarningFade.ColorA;
    }
    public void UpdateMethod()
    {
        UpdateTimeWarningFade();

        // Index i is clamped to team 0 or 1, so anchors at index 2 and above all follow team 1.
        for (int i = 0; i < keepForFiveNameAnchor.Length; i++)
        {
            int teamNo = Mathf.Clamp(i, 0, 1);
            // When nobody holds the ball, the previous holder is used, so the markers stay on the
            // last team to have it during passes.
            CharacterScript chara = CAC.MCM.GetHaveBallChara();
            if (chara == null)
            {
                chara = CAC.MCM.GetHaveBallCharaPrev();
            }
            bool isHolderTeam = chara != null && chara.TeamNo == teamNo;
            keepForFiveNameAnchor[i].SetActive(isHolderTeam);

            // In multi mode fivePassNameAnchor is indexed the same way, so it must have at least
            // as many entries as keepForFiveNameAnchor.
            if (IsMulti)
            {
                fivePassNameAnchor[i].SetActive(isHolderTeam);
            }
        }
    }

    public void StartTimeWarningFade()
    {
        // Calling this again while the warning is on does nothing; calling it after
        // StopTimeWarningFade restarts the pulse from zero.
        if (!isTimeWarningFade)
        {
            timeWarningFadeTime = 0;
            timeWarningFadeState = TimeWarningFadeState.FADE_IN;
            isTimeWarningFade = true;
            timeWarningFade.gameObject.SetActive(true);
        }
    }

    public void StopTimeWarningFade()
    {
        // Only clears the flag and switches to STOP; the factor then falls to 0 over later frames
        // instead of cutting off at once.
        isTimeWarningFade = false;
        timeWarningFadeState = TimeWarningFadeState.STOP;
    }

    void UpdateTimeWarningFade()
    {
        switch (timeWarningFadeState)
        {
            case TimeWarningFadeState.NONE:
                break;
            case TimeWarningFadeState.FADE_IN:
                // With the default 0.5 s and a 0.016 s frame, each step adds 0.032, so a rise from
                // 0 to 1 takes about half a second.
                timeWarningFadeTime += Time.deltaTime / TIME_WARNING_FADE_TIME;
                if (timeWarningFadeTime >= 1)
                {
                    timeWarningFadeTime = 1;
                    timeWarningFadeState = TimeWarningFadeState.FADE_OUT;
                }
                break;
            case TimeWarningFadeState.FADE_OUT:
                timeWarningFadeTime -= Time.deltaTime / TIME_WARNING_FADE_TIME;
                // Falling from 1 to the 0.35 floor takes 0.65 × 0.5 = 0.325 s, after which the
                // pulse repeats while the flag stays set.
                if (timeWarningFadeTime <= timeWarningFadeMinAlpha)
                {
                    timeWarningFadeTime = timeWarningFadeMinAlpha;
                    if (isTimeWarningFade)
                    {
                        timeWarningFadeState = TimeWarningFadeState.FADE_IN;
                    }
                    else
                    {
                        timeWarningFadeState = TimeWarningFadeState.NONE;
                    }
                }
                break;
            case TimeWarningFadeState.STOP:
                // STOP drains toward 0 instead of the floor; if StartTimeWarningFade raised the
                // flag in the meantime, it resumes fading in.
                timeWarningFadeTime -= Time.deltaTime / TIME_WARNING_FADE_TIME;
                if (timeWarningFadeTime <= 0)
                {
                    timeWarningFadeTime = 0;

                    if (isTimeWarningFade)
                    {
                        timeWarningFadeState = TimeWarningFadeState.FADE_IN;
                    }
                    else
                    {
                        timeWarningFadeState = TimeWarningFadeState.NONE;
                    }
                }
                break;
        }

        // Applied every call, including NONE, so in that state the alpha stays at whatever factor
        // was last reached.
        timeWarningFade.ColorA = timeWarningFadeDefAlpha * timeWarningFadeTime;
    }

    /// <summary>
    /// 制限時間カウントスタート
    /// </summary>
    public void TimeLimitStart(TimeLimitGauge.TIME_LIMIT_TYPE _type, int _teamNo) { timeLimitGauge.TimeStart(_type, _teamNo, 5f); }

    /// <summary>
    /// 制限時間カウント打ち切り
    /// </summary>
    public void TimeLimitFinish() { timeLimitGauge.Finish(); }

    /// <summary>
    /// 制限時間を越えたかどうか
    /// </summary>
    public bool IsTimeLimitFinish(int _teamNo) { return timeLimitGauge.IsFinish(_teamNo); }

    /// <summary>
    /// スコアの初期化
    /// </summary>
    public void InitScore()
    {
        // The tables are reallocated to the saved set count, so later indices must stay below that
        // count.
        int setNum = GameSaveData.GetSelectSetNum(false);

        scorePrev = new int[setNum, 2];
        score = new int[setNum, 2];
        realScore = new int[setNum, 2];

        for (int i = 0; i < score.GetLength(0); i++)
        {
            for (int j = 0; j < score.GetLength(1); j++)
            {
                // Every set starts at 8 for both teams in all three tables; RemoveScore counts
                // down from there.
                scorePrev[i, j] = 8;
                score[i, j] = 8;
                realScore[i, j] = 8;
            }
        }

        // Refreshes the HUD for set 0 only.
        UpdateScoreDisplay();
    }

    public void AddScore(int _teamNo, int _addNum = 2)
    {
    }

    /// <summary>
    /// Removes points from one team in one set. The previous value is saved first, and only the
    /// displayed score is clamped at zero, so realScore can go negative: with 1 left and 2 removed,
    /// score becomes 0 and realScore becomes -1.
    /// </summary>
    public void RemoveScore(int _setNo, int _teamNo, int _removeNum = 1)
    {
        scorePrev[_setNo, _teamNo] = score[_setNo, _teamNo];
        score[_setNo, _teamNo] -= _removeNum;
        realScore[_setNo, _teamNo] -= _removeNum;

        if (score[_setNo, _teamNo] < 0)
        {
            score[_setNo, _teamNo] = 0;
        }

        UpdateScoreDisplay(_setNo);
    }

    /// <summary>
    /// プレーヤーのスコア表示を更新する
    /// </summary>
    public void UpdateScoreDisplay(int _setNo = 0)
    {
        // Each playerScore entry i shows team i's score for the given set, so the array must not
        // hold more than two entries.
        for (int i = 0; i < playerScore.Length; i++)
        {
            playerScore[i].text = GetSetScore(_setNo, i).ToString();
        }
    }

    public void SetQuarterNo(bool _additionalTime = false)
    {
        if (_additionalTime)
        {
            gameType.SetSprite("text_additional_time_small" + LanguageConvertValue);
        }
        else
        {
            gameType.SetSprite("text_first_half" + LanguageConvertValue);
        }
    }

    public void SetSetNo(int _setNo)
    {
        // The set number is shown 1-based, so set index 0 reads "セット1".
        quarterNo.text = "セット" + (_setNo + 1).ToString();
    }

    public void ChangeTimeBackType(bool _additionalTime = false)
    {
        // Only the regular time background is set here; an additional-time call leaves the current
        // sprite unchanged.
        if (!_additionalTime)
        {
            timeBack.SetSprite("play_time_back");
        }
    }

    /// <summary>
    /// チームに入っている指定されたセットのスコアを取得する
    /// </summary>
    /// <param name="_setNo">セットナンバー</param>
    /// <param name="_teamNo">チームナンバー</param>
    public int GetSetScore(int _setNo,int _teamNo, bool _real = false)
    {
        // _real selects the unclamped table that RemoveScore lets go negative.
        return _real ? realScore[_setNo, _teamNo] : score[_setNo, _teamNo];
    }

    /// <summary>
    /// チームに入っている全セットのスコアを取得する
    /// </summary>
    /// <param name="_teamNo">チームナンバー</param>
    public int GetTotalScore(int _teamNo, bool _real = false)
    {
        int ret = 0;

        // In C# the > comparisons bind tighter than ==, so with three sets the check asks whether
        // team 0 won sets 0 and 1 alike. For 5-3 then 6-2 both are true, so only two sets are
        // summed; for 5-3 then 2-6 all three are. A tie counts as not won, so two ties also leave
        // out set 2.
        int setNum = GameSaveData.GetSelectSetNum(false);

        if(_real)
        {
            if (setNum == 3 &&
                realScore[0, 0] > realScore[0, 1] == realScore[1, 0] > realScore[1, 1])
            {
                setNum = 2;
            }

            for (int i = 0; i < setNum; i++)
            {
                ret += realScore[i, _teamNo];
            }
        }
        else
        {
            if (setNum == 3 &&
                score[0, 0] > score[0, 1] == score[1, 0] > score[1, 1])
            {
                setNum = 2;
            }

            for (int i = 0; i < setNum; i++)
            {
                ret += score[i, _teamNo];
            }
        }

        return ret;
    }

    /// <summary>
    /// チームに入っている全セットの勝敗数を取得する
    /// </summary>
    /// <param name="_teamNo">チームナンバー</param>
    public int GetWinSetCount(int _teamNo, bool _real = false)
    {
        int ret = 0;
        // Only strictly higher scores count as a set win, so tied sets, including sets still at
        // 8-8, add nothing for either team.
        int _enemyTeamNo = 1 - _teamNo;

        if(_real)
        {
            for (int i = 0; i < realScore.GetLength(0); i++)
            {
                if (realScore[i, _teamNo] > realScore[i, _enemyTeamNo])
                {
                    ret++;
                }
            }
        }
        else
        {
            for (int i = 0; i < score.GetLength(0); i++)
            {
                if (score[i, _teamNo] > score[i, _enemyTeamNo])
                {
                    ret++;
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// A set is perfect when the team still has 8 and the opponent has 0 in the chosen table.
    /// </summary>
    public bool CheckSetPerfect(int _setNo, int _teamNo, bool _real = false)
    {
        int _enemyTeamNo = 1 - _teamNo;

        return GetSetScore(_setNo, _teamNo, _real) == 8
                    && GetSetScore(_setNo, _enemyTeamNo, _real) == 0;
    }

    /// <summary>
    /// One-set matches check set 0; any other count requires sets 0 and 1 both perfect, and set 2
    /// is not looked at.
    /// </summary>
    public bool CheckResultPerfect(int _teamNo, bool _real = false)
    {
        int setNum = GameSaveData.GetSelectSetNum(false);

        if (setNum == 1)
            return CheckSetPerfect(0, _teamNo, _real);
        else
            return CheckSetPerfect(0, _teamNo, _real) && CheckSetPerfect(1, _teamNo, _real);
    }

    /// <summary>
    /// The HUD labels drop the last two characters, the length of "学校", from each name, whatever
    /// those characters are.
    /// </summary>
    private void SetSchoolName()
    {
		schoolName[0] 					= SchoolData.GetCommonSchoolName(0);
		schoolName[1] 					= SchoolData.GetCommonSchoolName(1);

        schoolNameText[0].text = schoolName[0].Remove(schoolName[0].Length - "学校".Length, "学校".Length);
        schoolNameText[1].text = schoolName[1].Remove(schoolName[1].Length - "学校".Length, "学校".Length);
    }


    /// <summary>
    /// The popup appears 0.2 s after the call because the coroutine waits before showing it.
    /// </summary>
    public void ShowNiceCatch(int _teamNo)
    {
        StartCoroutine(_ShowNiceCatch(_teamNo));
    }

    private IEnumerator _ShowNiceCatch(int _teamNo)
    {
        yield return new WaitForSeconds(0.2f);

        // In multi mode team 1 uses popup slot 2, so niceCatchUI needs at least three entries
        // there.
        if (_teamNo == 1 && IsMulti)
            _teamNo = 2;

        niceCatchUI[_teamNo].Show();

        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.NICE);
    }

    /// <summary>
    /// Shows the score of the set just finished (SetNo - 1) with each digit as its own sprite. The
    /// leading team's digits get the "_gold" suffix, and a tie gives goldTeamNo -1 so neither team
    /// does.
    /// </summary>
    public void ShowHalfTime()
    {
        halfTimeSchoolNameText[0].text = schoolName[0];
        halfTimeSchoolNameText[1].text = schoolName[1];

        int scaleType = 0;

        int goldTeamNo;

        if (GetSetScore(CAC.MGM.SetNo - 1, 0) == GetSetScore(CAC.MGM.SetNo - 1, 1))
        {
            goldTeamNo = -1;
        }
        else if (GetSetScore(CAC.MGM.SetNo - 1, 0) > GetSetScore(CAC.MGM.SetNo - 1, 1))
        {
            goldTeamNo = 0;
        }
        else
        {
            goldTeamNo = 1;
        }

        switch (scaleType)
        {
            case 0:
                halfTimeHyphen.SetScale(1f);
                break;
            case 1:
                halfTimeHyphen.SetScale(0.60f);
                break;
            case 2:
                halfTimeHyphen.SetScale(0.60f);
                break;
        }

        // Digit i shows the 10^i place and appears once the score reaches 10^i; the ones digit
        // subtracts 1 from its threshold so it shows even at 0. For 47, digit 0 reads (47 % 10) /
        // 1 = 7, digit 1 reads (47 % 100) / 10 = 4.7, which becomes 4, and digit 2 stays hidden.
        for (int i = 0; i < halfTimeScorePlayer0.Length; i++)
        {
            var target = halfTimeScorePlayer0[i].gameObject;
            float score = GetSetScore(CAC.MGM.SetNo - 1, 0);

            float threshold = Mathf.Pow(10, i);

            int adjust = i == 0 ? 1 : 0;

            target.SetActive(score >= threshold - adjust);

            if (halfTimeScorePlayer0[i].gameObject.activeSelf)
            {
                halfTimeScorePlayer0[i].TextureName = "point_" +
                    ((int)(GetSetScore(CAC.MGM.SetNo - 1, 0) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i))).ToString() +
                    (goldTeamNo == 0 ? "_gold" : string.Empty);
            }

            // Digits are spread around the centre: three-digit scores put them at +167, 0 and
            // -167, two-digit scores at +83.5 and -83.5, and single digits at 0.
            if (GetSetScore(CAC.MGM.SetNo - 1, 0) >= 100)
            {
                switch (i)
                {
                    case 0:
                        halfTimeScorePlayer0[i].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2);
                        break;
                    case 1:
                        halfTimeScorePlayer0[i].transform.SetLocalPositionX(0);
                        break;
                    case 2:
                        halfTimeScorePlayer0[i].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2);
                        break;
                }

            }
            else if (GetSetScore(CAC.MGM.SetNo - 1, 0) >= 10)
            {
                halfTimeScorePlayer0[i].transform.SetLocalPositionX(i == 0 ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                halfTimeScorePlayer0[i].transform.SetLocalPositionX(0);
            }

            if (scaleType == 0)
            {
                halfTimeScorePlayer0[i].SetScale(1f);
            }
            else
            {
                halfTimeScorePlayer0[i].SetScale(0.85f);
            }
        }

        // Same digit layout as above for team 1, with gold applied when team 1 leads.
        for (int i = 0; i < halfTimeScorePlayer1.Length; i++)
        {
            var target = halfTimeScorePlayer1[i].gameObject;
            float score = GetSetScore(CAC.MGM.SetNo - 1, 1);

            float threshold = Mathf.Pow(10, i);

            int adjust = i == 0 ? 1 : 0;

            target.SetActive(score >= threshold - adjust);

            if (halfTimeScorePlayer1[i].gameObject.activeSelf)
            {
                halfTimeScorePlayer1[i].TextureName = "point_" +
                    ((int)(GetSetScore(CAC.MGM.SetNo - 1, 1) % Mathf.Pow(10, i + 1) / Mathf.Pow(10, i))).ToString() +
                    (goldTeamNo == 1 ? "_gold" : string.Empty);
            }

            if (GetSetScore(CAC.MGM.SetNo - 1, 1) >= 100)
            {
                switch (i)
                {
                    case 0:
                        halfTimeScorePlayer1[i].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2);
                        break;
                    case 1:
                        halfTimeScorePlayer1[i].transform.SetLocalPositionX(0);
                        break;
                    case 2:
                        halfTimeScorePlayer1[i].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2);
                        break;
                }

            }
            else if (GetSetScore(CAC.MGM.SetNo - 1, 1) >= 10)
            {
                halfTimeScorePlayer1[i].transform.SetLocalPositionX(i == 0 ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                halfTimeScorePlayer1[i].transform.SetLocalPositionX(0);
            }

            if (scaleType == 0)
            {
                halfTimeScorePlayer1[i].SetScale(1f);
            }
            else
            {
                halfTimeScorePlayer1[i].SetScale(0.85f);
            }
        }

        if (scaleType == 2)
        {
            for (int i = 0; i < scoreAnchor.Length; i++)
            {
                scoreAnchor[i].transform.SetLocalScale(0.65f, 0.65f, 1f);
            }
        }

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(180);
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(0);
        }
        else
        {
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(0);
        }

        // After set 1 the first-half headline is shown; any later set shows the second-half one.
        string texName = CAC.MGM.SetNo == 1 ? "headline_end_first_half" : "headline_end_second_half";
        halfTimeTex.SetSprite(texName);
        halfTimeScoreObj.SetActive(true);
        // The score panel hides itself 3 seconds later through the coroutine below.
        StartCoroutine(_HideHalfTimeScoreObj());
    }

    public IEnumerator _HideHalfTimeScoreObj()
    {
        yield return new WaitForSeconds(3f);
        halfTimeScoreObj.SetActive(false);
    }

    /// <summary>
    /// The fade sprite rises from alpha 0 to 1 over half of _time after _delay, then falls back
    /// over the other half. For _time 1 and _delay 0.2, it fades in from 0.2 to 0.7 s and out from
    /// 0.7 to 1.2 s. The end callback zeroes the alpha and deactivates the sprite. The colour's RGB
    /// is kept from the sprite.
    /// </summary>
    public void Fade(float _time, float _delay)
    {
        Color c = fade.Color;
        c.a = 1f;
        fade.ColorA = 0f;
        fade.gameObject.SetActive(true);

        iTween.ColorTo(fade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, c,
            iTween.PARAM_LIST.TIME, _time * 0.5f,
        iTween.PARAM_LIST.DELAY, _delay,
        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
        ));

        c.a = 0f;

        iTween.ColorTo(fade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, c,
            iTween.PARAM_LIST.TIME, _time * 0.5f,
            iTween.PARAM_LIST.DELAY, _time * 0.5f + _delay,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
            iTween.PARAM_LIST.CALL_END_METHOD, new System.Action(() =>
            {
                fade.ColorA = 0f;
                fade.gameObject.SetActive(false);

            })
        ));

    }

    public Transform GetUiObject()
    {
        return uiObject;
    }

    /// <summary>
    /// Read from save data on every access, so a change of game mode takes effect on the next read.
    /// </summary>
    bool IsMulti { get { return GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI); } }

    public bool IsNotJapanese
    {
        get
        {
            return Application.systemLanguage != SystemLanguage.Japanese;
        }
    }

    /// <summary>
    /// Suffix added to sprite names to pick the English art whenever the system language is not
    /// Japanese.
    /// </summary>
    public string LanguageConvertValue
    {
        get
        {
            return IsNotJapanese ? "_english" : string.Empty;
        }
    }

    /// <summary>
    /// The flag picks the own-side counter when true and the opposing one when false; the other Add
    /// and Get methods follow the same rule.
    /// </summary>
    public void AddHitNum(bool _myFlg)
    {
        if (_myFlg)
            roundMyHitNum++;
        else
            roundEnemyHitNum++;
    }

    public void AddHomerunNum(bool _myFlg)
    {
        if (_myFlg)
            roundMyHomerunNum++;
		else
			roundEnemyHomerunNum++;
	}

	public void AddStruckOutNum(bool _myFlg)
	{
		if (_myFlg)
			roundMyStruckOutNum++;
		else
			roundEnemyStruckOutNum++;
	}

	public int GetHitNum(bool _myFlg)
    {
        if (_myFlg)
            return roundMyHitNum;

        return roundEnemyHitNum;
    }

    /// <summary>
    /// ホームラン数取得
    /// </summary>
    public int GetHomerunNum(bool _myFlg)
    {
        if (_myFlg)
            return roundMyHomerunNum;

        return roundEnemyHomerunNum;
    }

    /// <summary>
    /// 三振取得
    /// </summary>
    public int GetStruckOutNum(bool _myFlg)
    {
        return _myFlg ? roundMyStruckOutNum : roundEnemyStruckOutNum;
    }

    /// <summary>
    /// The tutorial resets scores and hides the per-team markers, the main UI, the arrow markers
    /// and the jump-ball help. The layout and school-name steps of Init are not run here.
    /// </summary>
    public void TutorialInit()
    {
        InitScore();
        for (int i = 0; i < fivePassNameAnchor.Length; i++)
        {
            fivePassNameAnchor[i].SetActive(false);
        }

        for (int i = 0; i < keepForFiveNameAnchor.Length; i++)
        {
            keepForFiveNameAnchor[i].SetActive(false);
        }
        uiObject.gameObject.SetActive(false);
        charaMarkArrowManager.gameObject.SetActive(false);
        jumpBallHelpManager.gameObject.SetActive(false);
    }

    public void TutorialUpdate()
    {

    }
}
