/*
 * Shows the end-of-match result screen. Open registers this screen's layer-close callback and
 * decides win, lose or draw by comparing the two teams' set-win counts. It fills the score table
 * and the list of outs, then sets up the buttons for the current game mode. In tournament mode it
 * saves the result; in network mode it stores the result and sends it to the server. Effects and
 * voices play at once, except in network mode, where they wait for the server reply. The button
 * handlers share two checks: IsActive and the half-second interval that Update counts down.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// リザルト画面制御
/// </summary>
public class ResultManager : MonoBehaviour
{
    /// <summary>
    /// リザルトデータ
    /// </summary>
    public enum ResultData
    {
        /// <summary>
        /// The integer values 0, 1 and 2 serve as indices into resultEffectName, as the value saved
        /// to PlayerPrefs in network mode, and as the digit put into the player mark texture name
        /// in multi mode, so reordering these members changes all three.
        /// </summary>
        WIN,
        LOSE,
        DRAW,
    }

    /// <summary>
    /// ボタンアンカー
    /// </summary>
    [SerializeField, Header("ボタンアンカー")]
    private Transform btnAnchor;

    /// <summary>
    /// 戻るボタン
    /// </summary>
    [SerializeField, Header("戻るボタン")]
    private GameObject rtnButton;

    /// <summary>
    /// 再試合
    /// </summary>
    [SerializeField, Header("再試合")]
    private GameObject reMatchButton;

    /// <summary>
    /// Titleボタン
    /// </summary>
    [SerializeField, Header("タイトル")]
    private GameObject titleButton;

    /// <summary>
    /// リトライボタン
    /// </summary>
    [SerializeField, Header("リトライ")]
    private GameObject retryButton;

    /// <summary>
    /// スコアテーブル
    /// </summary>
    [SerializeField, Header("スコア表示")]
    private ScoreTable scoreTable;

    /// <summary>
    /// 学校名テキスト
    /// </summary>
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro[] schoolNameText = new TextMeshPro[2];

    /// <summary>
    /// エフェクトアンカー
    /// </summary>
    [SerializeField, Header("エフェクトアンカー")]
    private Transform effectAnchor;

    /// <summary>
    /// プレイヤーマーク大
    /// </summary>
    [SerializeField, Header("プレイヤーマーク大")]
    private tk2dSpriteController playerMarkBig;

    /// <summary>
    /// パーフェクトフラグ
    /// </summary>
    private bool isPerfect;

    /// <summary>
    /// ゴール情報アウトタイム(分)リスト
    /// </summary>
    [SerializeField, Header("アウト時経過時間(分)リスト")]
    private TextMeshPro outMinutesList;

    /// <summary>
    /// ゴール情報アウトタイム(秒)リスト
    /// </summary>
    [SerializeField, Header("アウト時経過時間(秒)リスト")]
    private TextMeshPro outSecondsList;

    /// <summary>
    /// ゴール情報アウトチーム矢印表示リスト
    /// </summary>
    [SerializeField, Header("アウトチーム矢印表示リスト")]
    private TextMeshPro outTeamArrowList;

    /// <summary>
    /// ゴール情報アウトチーム0キャラリスト
    /// </summary>
    [SerializeField, Header("チーム０キャラリスト")]
    private TextMeshPro outCharaTeam0List;

    /// <summary>
    /// ゴール情報アウトチーム1キャラリスト
    /// </summary>
    [SerializeField, Header("チーム１キャラリスト")]
    private TextMeshPro outCharaTeam1List;

    /// <summary>
    /// ゴール情報シュートキャラリストスクロール
    /// </summary>
    [SerializeField, Header("シュートキャラリストスクロール")]
    private ScrollManager outCharaListScroll;

    /// <summary>
    /// シュートリストスクロールバー
    /// </summary>
    [SerializeField, Header("シュートキャラリストスクロールバー")]
    private ScrollBarManager outCharaListScrollBar;

    /// <summary>
    /// ボタン連打防止用
    /// </summary>
    private float btnClickInterval = 0.5f;

    /// <summary>
    /// リザルトエフェクトリソースパスのリスト
    /// </summary>
    private string[] resultEffectName = new string[]
    {
        "WinEffect",
        "LoseEffect",
        "DrawEffect",
        "ReMatchEffect",
        "PerfectResultEffect",
    };

    /// <summary>
    /// スコア間のY座標
    /// </summary>
    private const float SCORE_TEXT_SPACE = 83.5f;

    /// <summary>
    /// 試合結果
    /// </summary>
    private ResultData resultData = ResultData.DRAW;

    /// <summary>
    /// パーフェクトエフェクトのインデックス
    /// </summary>
    private const int PERFECT_EFFECT_INDEX = 4;

    /// <summary>
    /// 無効化処理
    /// </summary>
    private void OnDisable()
    {
        // CancelInvoke stops any Invoke calls still pending on this component once it is disabled.
        CancelInvoke();
    }

    /// <summary>
    /// レイヤー終了時
    /// </summary>
    /// <param name="_closeType">動作</param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The close type is ignored, so any close of this layer leads to the same scene the return
        // button goes to.
        ReturnScene();
    }

    /// <summary>
    /// レイヤーを開く
    /// </summary>
    private void OpenLayer()
    {
        // IsActive compares the current layer's callback against this registration, so the buttons
        // only respond after Open has run.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 現在のレイヤーか判定
    /// </summary>
    /// <returns>現在レイヤー(true)</returns>
    private bool IsActive()
    {
        // Delegates compare equal when they wrap the same method on the same instance, so a
        // freshly built LayerClose around LayerEnd matches the registered one. It returns false
        // when the current layer's callback is anything else.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
        // Registering the layer comes first so that IsActive can succeed once the buttons become
        // usable.
        OpenLayer();
        // 片方でもパーフェクトだったか
        isPerfect = SingletonCustom<GameUiManager>.Instance.CheckResultPerfect(0, false) ||
            SingletonCustom<GameUiManager>.Instance.CheckResultPerfect(1, false);
        // Equal set counts are a draw. isPerfect above is the winner's, whichever team wins (a
        // perfect result is never a draw).
        if (SingletonCustom<GameUiManager>.Instance.GetWinSetCount(0, false) ==
            SingletonCustom<GameUiManager>.Instance.GetWinSetCount(1, false))
        {
            // 引き分け
            resultData = ResultData.DRAW;
        }
        // チーム０が勝利時
        else if (SingletonCustom<GameUiManager>.Instance.GetWinSetCount(0, false) >
            SingletonCustom<GameUiManager>.Instance.GetWinSetCount(1, false))
        {
            // 勝利
            resultData = ResultData.WIN;
        }
        else
        {
            // 敗北
            resultData = ResultData.LOSE;
        }

        // The score table reads the per-set scores itself. With no argument it is not in pause
        // mode, so every selected set is shown and the winner of each set is marked.
        scoreTable.SettingScoreData();
        // SettingGoalData fills the out list and the scroll range from the game manager's out
        // data.
        SettingGoalData();

        // トーナメント時はトーナメント画面に戻る
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            // トーナメント結果を保存
            GameSaveData.SetTournamentBattleResult(
                SingletonCustom<GameUiManager>.Instance.GetWinSetCount(0, false),
                SingletonCustom<GameUiManager>.Instance.GetWinSetCount(1, false),
                -1, -1, GameSaveData.TournamentType.MAX, true, true);
            // In a tournament the title button is hidden. A draw shows the rematch button and
            // leaves retryButton as it was; any other result hides retry and shifts the button
            // anchor to x = 113.
            titleButton.SetActive(false);
            if (resultData == ResultData.DRAW)
            {
                reMatchButton.SetActive(true);
            }
            else
            {
                retryButton.SetActive(false);

                // ボタンを右にずらす
                TransformExtension.SetLocalPositionX(btnAnchor, 113.0f);
            }
            rtnButton.SetActive(true);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            // The result is stored as its enum integer, for example 1 for LOSE.
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)resultData);
            retryButton.SetActive(false);
            TransformExtension.SetLocalPositionX(btnAnchor, 113.0f);
            rtnButton.SetActive(true);
            // In this mode the effects are started only from the server-reply callback inside this
            // call.
            StartOnlineResultNetwork();
        }

        // 結果演出はネットワーク通信完了後に行われる
        switch (GameSaveData.GetSelectMainGameMode())
        {
            // Nothing is done here for network mode, because StartOnlineResultNetwork's callback
            // calls ShowResultProduction after a successful reply.
            case GameSaveData.MainGameMode.NETWORK:
                break;
            case GameSaveData.MainGameMode.MULTI:
                {
                    // Multi mode does not call ShowResultProduction. It picks its own effect and
                    // voice, shows the winner's player mark, and plays one shared sound effect for
                    // every result.
                    if (resultData == ResultData.DRAW)
                    {
                        // 引き分けエフェクト
                        Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW]),
                        effectAnchor.position, Quaternion.identity, effectAnchor);
                        VoicePlayDraw();
                    }
                    else
                    {
                        // 勝利プレイヤーマーク表示
                        playerMarkBig.gameObject.SetActive(true);
                        // Every "0" in the texture name becomes the result number: unchanged for
                        // WIN (0), and turned into "1" for LOSE (1), meaning team 1 won. Any other
                        // 0 in the name would be replaced as well.
                        playerMarkBig.TextureName = playerMarkBig.TextureName.Replace("0", ((int)resultData).ToString());

                        // エフェクト座標調整
                        TransformExtension.AddLocalPositionX(effectAnchor, 111.0f);

                        // エフェクト追加
                        int effectIndex = isPerfect ? PERFECT_EFFECT_INDEX : (int)ResultData.WIN;
                        // The perfect effect (index 4) replaces the normal win effect (index 0).
                        // The effect is then scaled to 0.85 on x and y, after the anchor was moved
                        // 111 units right.
                        var effectObj = Instantiate(Resources.Load(resultEffectName[effectIndex]),
                        effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;
                        TransformExtension.SetLocalScale(effectObj.transform, 0.85f, 0.85f, 1.0f);
                        // true means team 0 won, which selects the 1P voice.
                        VoicePlayWinMulti(resultData == ResultData.WIN);
                    }

                    SingletonCustom<AudioManager>.Instance.SePlay(
                        AudioManager.SE_INDEX.MULTI_RESULT);
                    break;
                }
            // The default branch covers single, tournament and every other mode not named above.
            // The review dialog appears only for a single-mode win.
            default:
                {
                    // レビューダイアログ
                    if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) &&
                        resultData == ResultData.WIN)
                    {
                        ReviewDialog.Show();
                    }
                    ShowResultProduction();
                    break;
                }
        }

        // The main-game BGM is stopped in every mode, including network mode, where the effects
        // are still waiting for the server.
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_GAME, true);
    }

    /// <summary>
    /// ボタン連打防止時間の更新
    /// </summary>
    private void Update()
    {
        // btnClickInterval starts at 0.5 and is never reset. The click handlers ignore presses
        // while it is above zero, which blocks input for about the first half second after the
        // component starts updating.
        btnClickInterval -= Time.deltaTime;
    }

    /// <summary>
    /// リザルトエフェクトを表示
    /// </summary>
    public void ShowResultProduction()
    {
        // In a tournament a draw means a rematch: it uses resultEffectName index DRAW + 1 = 3 and
        // adds the restart voice. Other modes use the plain draw effect.
        if (resultData == ResultData.DRAW)
        {
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                // 再試合エフェクト
                Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW + 1]),
                effectAnchor.position, Quaternion.identity, effectAnchor);
                VoicePlayDraw(true);
            }
            else
            {
                // 引き分けエフェクト
                Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW]),
                effectAnchor.position, Quaternion.identity, effectAnchor);
                VoicePlayDraw();
            }

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRAW);
        }
        else if (resultData == ResultData.WIN)
        {
            // isPerfect switches both the voice and the effect to their perfect versions.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WIN);
            VoicePlayWin();

            // パーフェクトエフェクト
            int effectIndex = isPerfect ? PERFECT_EFFECT_INDEX : (int)ResultData.WIN;
            Instantiate(Resources.Load(resultEffectName[effectIndex]),
            effectAnchor.position, Quaternion.identity, effectAnchor);
        }
        else
        {
            // The lose branch plays the lose effect, sound and voice whatever isPerfect is.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE);
            VoicePlayLose();

            // 敗北エフェクト
            Instantiate(Resources.Load(resultEffectName[(int)ResultData.LOSE]),
            effectAnchor.position, Quaternion.identity, effectAnchor);
        }
    }

    /// <summary>
    /// オンライン対戦の結果を送信し、結果演出を開始
    /// </summary>
    private void StartOnlineResultNetwork()
    {
        // The lambda captures this flag, so each call to this method (each request) has its own
        // flag.
        bool isFailureShown = false;
        // The server receives the result mapped to its own enum, plus each team's total score from
        // GameUiManager.
        SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(
            resultData == ResultData.DRAW ? NiftyNetwork.BATTLE_RESULT.DRAW :
            resultData == ResultData.WIN ? NiftyNetwork.BATTLE_RESULT.WIN :
            NiftyNetwork.BATTLE_RESULT.LOSE, SingletonCustom<GameUiManager>.Instance.GetTotalScore(0, false),
            SingletonCustom<GameUiManager>.Instance.GetTotalScore(1, false),
            (NiftyNetwork.ReturnData _data) =>
            {
                // 失敗した場合はダイアログを出してタイトルかリトライを選ばせる.
                if (_data.result == NiftyNetwork.RESULT.FALSE && !isFailureShown)
                {
                    // The button texts and callbacks are matched by position: the first button
                    // goes to the title scene, the second retries the request.
                    SingletonCustom<DM>.Instance.OpenDialog(new object[]
                    {
                        DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました" + System.Environment.NewLine + "通信環境のよい場所" + System.Environment.NewLine + "でお試しください",
                        DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "タイトル", "リトライ" }),
                        DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[]
                        {
                            () =>
                            {
                                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
                            },
                            () =>
                            {
                                // A retry sends a new request with a fresh flag. Only that
                                // request's success reply starts the effects.
                                StartOnlineResultNetwork();
                            },
                        }),
                        DM.PARAM_LIST.SHOW_BACK_FADE, true,
                    });
                    isFailureShown = true;
                    return;
                }

                // Once the failure dialog has been shown for this request, any later callback for
                // it is ignored, so the effects cannot start behind the dialog.
                if (isFailureShown)
                {
                    return;
                }

                // 演出開始.
                ShowResultProduction();
            });
    }

    /// <summary>
    /// スコアの設定
    /// </summary>
    public void SettingScore()
    {
        // Both school names are read with the same arguments the score table uses, index 0 for
        // team 0 and index 1 for team 1.
        schoolNameText[0].text = SchoolData.GetCommonSchoolName(0, false, GameSaveData.MainGameMode.NONE);
        schoolNameText[1].text = SchoolData.GetCommonSchoolName(1, false, GameSaveData.MainGameMode.NONE);
    }

    /// <summary>
    /// 勝利音声再生
    /// </summary>
    private void VoicePlayWin()
    {
        // The perfect voice is played in place of the win voice, never as well as it.
        if (isPerfect)
        {
            // パーフェクト
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.PERFECT_GAME, false, 0.0f, 1.0f, 1.0f, 2.5f);
        }
        else
        {
            // 勝利
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0.0f, 1.0f, 1.0f, 2.5f);
        }
    }

    /// <summary>
    /// マルチ勝利音声再生
    /// </summary>
    /// <param name="_is1PWin">1p勝利</param>
    private void VoicePlayWinMulti(bool _is1PWin)
    {
        // Each branch plays a player-number voice first, then the perfect or win voice. The two
        // branches differ only in which player voice they use.
        if (_is1PWin)
        {
            // 1P勝利語尾
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.ONE_PLAYER, false, 0.0f, 1.0f, 1.0f, 3.4f);
            if (isPerfect)
            {
                // パーフェクト
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_GIRL_INDEX.PERFECT, false, 0.0f, 1.0f, 1.0f, 4.0f);
            }
            else
            {
                // 勝利
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0.0f, 1.0f, 1.0f, 4.0f);
            }
        }
        else
        {
            // 2P勝利語尾
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.TWO_PLAYER, false, 0.0f, 1.0f, 1.0f, 3.4f);
            if (isPerfect)
            {
                // パーフェクト
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_GIRL_INDEX.PERFECT, false, 0.0f, 1.0f, 1.0f, 4.0f);
            }
            else
            {
                // 勝利
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0.0f, 1.0f, 1.0f, 4.0f);
            }
        }
    }

    /// <summary>
    /// 敗北音声再生
    /// </summary>
    private void VoicePlayLose()
    {
        SingletonCustom<AudioManager>.Instance.VoicePlay(
            AudioManager.VOICE_GIRL_INDEX.RESULT_LOSE, false, 0.0f, 1.0f, 1.0f, 3.5f);
    }

    /// <summary>
    /// 引き分け音声再生
    /// </summary>
    /// <param name="_isTournament">トーナメント試合中か</param>
    private void VoicePlayDraw(bool _isTournament = false)
    {
        // The draw voice always plays; tournament rematches add the restart voice.
        SingletonCustom<AudioManager>.Instance.VoicePlay(
            AudioManager.VOICE_GIRL_INDEX.RESULT_DRAW, false, 0.0f, 1.0f, 1.0f, 3.2f);
        if (_isTournament)
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.RESULT_RESTART, false, 0.0f, 1.0f, 1.0f, 4.0f);
        }
    }

    /// <summary>
    /// ゴールオブジェデータ設定
    /// </summary>
    private void SettingGoalData()
    {
        // The loop appends with +=, so clearing the five texts first stops a second Open from
        // adding to the old rows.
        outMinutesList.text = string.Empty;
        outSecondsList.text = string.Empty;
        outTeamArrowList.text = string.Empty;
        outCharaTeam0List.text = string.Empty;
        outCharaTeam1List.text = string.Empty;
        // Each out entry adds one row to all five texts, so the minutes, seconds, arrow and both
        // name columns line up row by row.
        for (int cnt = 0; cnt < SingletonCustom<MainGameManager>.Instance.GetOutDataList().Length; cnt++)
        {
            // Each set counts as 5 minutes, and time is the number of seconds into the set.
            // Example: setCount 2 and time 75 give (1 × 5) + 75 / 60 = 6 minutes, and 75 % 60 = 15
            // seconds.
            int minutesCount = ((SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].setCount - 1) * 5) +
                (SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].time / 60);
            outMinutesList.text +=
                minutesCount.ToString() + "分";
            int secondsCount = SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].time % 60;
            outSecondsList.text +=
                secondsCount.ToString() + "秒";
            // An outTeamNo of 1 gives ">>>>>". Any other value, 0 included, gives "<<<<<".
            outTeamArrowList.text +=
                SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].outTeamNo == 1 ?
                ">>>>>" :
                "<<<<<";

            string charaName0 = SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].team0Chara.GetName();
            string charaName1 = SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].team1Chara.GetName();

            // テキスト色変更
            if (SingletonCustom<MainGameManager>.Instance.GetOutDataList()[cnt].outTeamNo == 0)
            {
                // Only the name on the out team's side is colored. Team 1's name is colored for
                // any outTeamNo other than 0.
                charaName0 = "<color=#F86869FF>" + charaName0 + "</color>";
            }
            else
            {
                charaName1 = "<color=#F86869FF>" + charaName1 + "</color>";
            }

            outCharaTeam0List.text += charaName0;
            outCharaTeam1List.text += charaName1;
            // A line break is added between rows but not after the last one, so the text height
            // covers only the rows themselves.
            if (cnt != SingletonCustom<MainGameManager>.Instance.GetOutDataList().Length - 1)
            {
                outMinutesList.text += System.Environment.NewLine;
                outSecondsList.text += System.Environment.NewLine;
                outTeamArrowList.text += System.Environment.NewLine;
                outCharaTeam0List.text += System.Environment.NewLine;
                outCharaTeam1List.text += System.Environment.NewLine;
            }
        }

        // スクロールバーの設定
        int outCount = SingletonCustom<MainGameManager>.Instance.GetOutDataList().Length;
        float scrollPosY = 0.0f;
        // Up to 4 rows fit without scrolling. With 0 outs the loop never runs, all texts stay
        // empty, and this branch applies.
        if (outCount <= 4)
        {
            // 表示数を超えない場合
            outCharaListScrollBar.gameObject.SetActive(false);
            TransformExtension.SetLocalPositionX(outCharaListScroll.transform, 0.0f);
        }
        else
        {
            // 表示数を超えた場合
            scrollPosY = outSecondsList.preferredHeight;
            // Example: with 6 outs and a seconds-text height H, the end Y is H + 6.2 − 120. With 5
            // outs it is H − 120.
            scrollPosY += ((outCount - 5) * 6.2f) - 120.0f;
        }
        // The end anchor is always set: to 0 when there is no scrolling, otherwise to the computed
        // Y.
        outCharaListScroll.SetEndAnchorPos(0.0f, scrollPosY, 0.0f);
    }

    #region 遷移ボタン処理

    /// <summary>
    /// タイトルボタン押下
    /// </summary>
    public void ClickTitleButton()
    {
        // Every click handler checks the same two things in order: this layer must be current,
        // then the start-up interval must have run out.
        if (!IsActive())
        {
            return;
        }

        if (btnClickInterval > 0.0f)
        {
            return;
        }

        // Title returns to the title scene and stops the chime BGM; the scene change is requested
        // before the sound effect plays.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // BGM停止
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME, true);
    }

    /// <summary>
    /// リトライボタン押下
    /// </summary>
    public void ClickRetryButton()
    {
        if (!IsActive())
        {
            return;
        }

        if (btnClickInterval > 0.0f)
        {
            return;
        }

        // Retry reloads the main game scene in whatever mode is selected.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // BGM停止
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME, true);
    }

    /// <summary>
    /// 戻るボタン押下
    /// </summary>
    public void ClickRtnButton()
    {
        if (!IsActive())
        {
            return;
        }

        if (btnClickInterval > 0.0f)
        {
            return;
        }

        // ReturnScene stops the chime BGM itself. Both this button and LayerEnd use it.
        ReturnScene();

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// シーン戻す
    /// </summary>
    private void ReturnScene()
    {
        // Network goes to the online battle scene and tournament to the tournament scene. Every
        // other mode, single and multi included, goes to the title.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        }

        // BGM停止
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME, true);
    }

    /// <summary>
    /// LINE投稿ボタン押下
    /// </summary>
    public void ClickLineButton()
    {
        if (!IsActive())
        {
            return;
        }

        if (btnClickInterval > 0.0f)
        {
            return;
        }

        // The share buttons use the same guards but leave the scene unchanged.
        PostShare.ToLINE(string.Empty);

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Twitter投稿ボタン押下
    /// </summary>
    public void ClickTwitterButton()
    {
        if (!IsActive())
        {
            return;
        }

        if (btnClickInterval > 0.0f)
        {
            return;
        }

        PostShare.ToTwitter(string.Empty, string.Empty);

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    #endregion
}
