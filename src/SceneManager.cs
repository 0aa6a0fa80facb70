/*
 * Switches between whole-screen scenes, each a prefab loaded from Resources by the name at its
 * enum index in LOAD_SCENE_NAME and instantiated under this object. NextScene records the target,
 * sets the frame rate and starts a fade in LoadingManager. LoadScene closes dialogs, ads, sounds
 * and tweens, shifts the scene history and activates or instantiates the target, while
 * DestroyScene deactivates the current scene or, for heavy scenes, destroys it and frees assets. A
 * stack of layer-close callbacks lets the Escape key close the topmost dialog or layer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SceneManager : SingletonCustom<SceneManager>
{
    public LoadingManager mLoadingManager;

    //シーンタイプ
    public enum SceneType
    {
        TITLE,          //0
        AREA_SELECT,    //1
        SCHOOL_EDIT,    //2
        MAIN_GAME,      //3
        ONLINE_BATTLE,  //4
        GACHA,          //5
        TUTORIAL,       //6
        SCHOOL_SERIES,  //7
        MINI_GAME,      //8
        GAME_SETTING,   //9
        UNIFORM_SELECT, //10
        SCHOOL_EDIT_SELECT,//11
        TOURNAMENT,     //12
        EVENT_SELECT,    //13
        FORMATION_SELECT, //14
        TEAM_STATUS, //15
        ITEM_SELECT, //16
        POSITION_TYPE_CHECK, //17
        BALL_SELECT, //18
        ROOM_MATCH, //19
        RANDOM_MATCH, //20

        MAX
    }
    //前のシーン
    SceneType mPrevScene;
    //今のシーン
    SceneType mNowScene;
    //次のシーン
    SceneType mNextScene;

    //ひとつ前の前のシーン
    SceneType mBeforLastScene;

    /// <summary>
    /// Live scene instances by SceneType; a non-null entry is reused by reactivating it instead of
    /// loading again.
    /// </summary>
    GameObject[] mSceneObject;

    /// <summary>
    /// Prefabs loaded from Resources; LoadScene keeps them only for the five heavy scene types and
    /// drops the others after instantiation.
    /// </summary>
    GameObject[] mSceneObjectPref;

    [SerializeField]
    [Header("開始シーン")]
    SceneType START_SCENE;

    /// <summary>
    /// Must hold one Resources name per SceneType, in enum order, since LoadScene looks names up by
    /// the enum value.
    /// </summary>
    string[] LOAD_SCENE_NAME = new string[(int)SceneType.MAX]
    {
        "Scene_Title",          // 0
        "Scene_AreaSelect",     // 1
        "Scene_SchoolEdit",     // 2
        "Scene_MainGame",       // 3
        "Scene_OnlineBattle",   // 4
        "Scene_Gacha",          // 5
        "Scene_Tutorial",       // 6
        "Scene_SchoolSeries",   // 7
        "Scene_MiniGame",       // 8
        "Scene_GameSetting",    // 9
        "Scene_UniformSelect",  // 10
        "Scene_SchoolEditSelect",// 11
        "Scene_Tournament",      // 12
        "Scene_EventSelect",    // 13
        "Scene_FormationSelect",// 14
        "Scene_TeamStatus",     // 15
        "Scene_ItemSelect",     // 16
        "Scene_PositionTypeCheck",     // 17
        "Scene_BallSelect",     // 18
        "Scene_RoomMatch",      // 19
        "Scene_RandomMatch",        // 20
    };

    public enum LayerCloseType
    {
        NORMAL,//通常時
        CHANGE_SCENE,//シーン切り替え時
        BACK_KEY,
    }

    /// <summary>
    /// Callback run when a layer must close, told whether it is a normal close, a scene change or
    /// the back key.
    /// </summary>
    public delegate void LayerClose(LayerCloseType _closeType);
    /// <summary>
    /// Stack of close callbacks; the last added belongs to the topmost layer.
    /// </summary>
    List<LayerClose> mLayerCloseList = new List<LayerClose>();

    private void Awake()
    {
    }
    /// <summary>
    /// Creates the per-scene arrays before the first NextScene reads mSceneObject. All four history
    /// fields start as TITLE.
    /// </summary>
    void Start()
    {
        mLoadingManager.gameObject.SetActive(true);

        mSceneObject = new GameObject[(int)SceneType.MAX];
        mSceneObjectPref = new GameObject[(int)SceneType.MAX];

        START_SCENE = SceneType.TITLE;

        mBeforLastScene = mPrevScene = mNowScene = mNextScene = START_SCENE;
        NextScene(mNextScene, LoadingManager.FADE_TYPE.IN_INIT);

        QualitySettings.vSyncCount = 0; // VSyncをOFFにする
        Input.gyro.enabled = false;
        Input.compass.enabled = false;
    }

    private void Update()
    {
        // Escape plays the button sound, then calls only the topmost close callback with BACK_KEY;
        // with an empty stack nothing more happens. Removing the callback is left to
        // CloseComplete.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            if (mLayerCloseList.Count > 0)
                mLayerCloseList[mLayerCloseList.Count - 1](LayerCloseType.BACK_KEY);
        }
    }

    /// <summary>
    /// モザイク消し待機中に消えたローディングの表示
    /// </summary>
    public void HideLoadingText()
    {
        mLoadingManager.HideLoadingText();
    }
    /// <summary>
    /// シーンを次に移行する
    /// </summary>
    /// <param name="_scene">移行先のシーン</param>
    /// <param name="_type">フェードの種類デフォルトフェードアウト</param>
    public void NextScene(SceneType _scene, LoadingManager.FADE_TYPE _type = LoadingManager.FADE_TYPE.OUT, bool _NonLoadingScene = false, float _loadingDelay = 0)
    {
        // Ignored while a fade is running, so a request during a transition does not change
        // mNextScene.
        if (mLoadingManager.GetFadeFlg()) return;

        mNextScene = _scene;

        // Main game, mini game, gacha, title and tutorial run at 45 fps, every other scene at 30.
        // Below, a scene that is still cached or a _NonLoadingScene request gets a 0 wait in the
        // fade call, otherwise 0.5.
        if (mNextScene == SceneType.MAIN_GAME ||
            mNextScene == SceneType.MINI_GAME ||
            mNextScene == SceneType.GACHA ||
            mNextScene == SceneType.TITLE ||
            mNextScene == SceneType.TUTORIAL)
            Application.targetFrameRate = 45;
        else
            Application.targetFrameRate = 30;

        //すでに該当シーンがロードされていない場合は、ロードの演出を入れる
        if (mSceneObject[(int)_scene] || _NonLoadingScene)
            mLoadingManager.STATE_FADE(_type, true, 0f,_loadingDelay);
        else
            mLoadingManager.STATE_FADE(_type, true, 0.5f, _loadingDelay);

        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
    }

    /// <summary>
    /// 今のシーンを削除する
    /// </summary>
    public void DestroyScene(SceneType _scene = SceneType.MAX)
    {
        // Online battle, main game, mini game, gacha and tutorial scenes are destroyed, with
        // unused assets unloaded and a garbage collection; any other scene is only deactivated so
        // LoadScene can reactivate it.
        if (mSceneObject[(int)mNowScene] != null)
        {
            if (mNowScene == SceneType.MAIN_GAME ||
                mNowScene == SceneType.ONLINE_BATTLE ||
                mNowScene == SceneType.MINI_GAME ||
                mNowScene == SceneType.GACHA ||
                mNowScene == SceneType.TUTORIAL)
            {
                Destroy(mSceneObject[(int)mNowScene]);
                mSceneObject[(int)mNowScene] = null;

                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
            else
            {
                mSceneObject[(int)mNowScene].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 次のシーンの作成
    /// </summary>
    public void LoadScene(SceneType _scene = SceneType.MAX)
    {
        //引数がMAXの場合は、デフォルトの次のシーンをロードする
        if (_scene == SceneType.MAX)
        {
            // MAX, the default, means the scene chosen by the last NextScene.
            _scene = mNextScene;
        }

        //ヘルプ開いていたら消す
        if(Scene_Help.Instance != null && Scene_Help.Instance.IsOpen())
            Scene_Help.Instance.CloseComplete();

        //ダイアログも消える状態にしておく
        SingletonCustom<DM>.Instance.DialogClose(LayerCloseType.CHANGE_SCENE);

        SingletonCustom<PointGetProduction>.Instance.ResetProduction();

        // Clears all close callbacks so layers of the old scene no longer react to the back key.
        mLayerCloseList.Clear();

        // Hides the top banner and native ad slots 0 to 2 and requests a new native ad before the
        // next scene appears.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
        AdManager.Instance.RequestNativeAd();
        AdManager.Instance.ShowNativeAd(0, false);
        AdManager.Instance.ShowNativeAd(1, false);
        AdManager.Instance.ShowNativeAd(2, false);

        //キャラクターの表示を消しておく
        SingletonCustom<CharacterManager>.Instance.Hide(0f);
        SingletonCustom<CharacterManager>.Instance.HideWord();

        //全てのサウンドループ除去
        SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.MAX_NUM);

        // Cancels pending Invoke calls on this component before the switch.
        CancelInvoke();

        //シーン切り替え時にtweenの継続しないアニメを強制終了する
        iTween.Stop();

        //前のシーンと今のシーン切り替え
        mBeforLastScene = mPrevScene;

        // History shifts by one: two-back gets previous, previous gets current, current gets the
        // scene being loaded.
        mPrevScene = mNowScene;
        mNowScene = _scene;

        //メインゲーム、オンライン、ミニゲーム、ガチャシーンはリソースデータもろともを破棄する
        if (mSceneObject[(int)_scene] != null)
        {
            // A cached scene comes back in the state it was deactivated in.
            mSceneObject[(int)_scene].SetActive(true);
        }
        else
        {
            // The prefab is loaded only when not cached, then instantiated at this object's
            // position as its child.
            if (mSceneObjectPref[(int)_scene] == null)
                mSceneObjectPref[(int)_scene] = (GameObject)Resources.Load(LOAD_SCENE_NAME[(int)_scene]);

            mSceneObject[(int)_scene] = Instantiate(mSceneObjectPref[(int)_scene], transform.position, Quaternion.identity, transform);
            // mNowScene already equals _scene here, so this tests the scene being loaded: for all
            // but the five heavy types the prefab reference is dropped and unused assets unloaded,
            // since those scenes are kept alive by deactivation instead.
            if (mNowScene != SceneType.ONLINE_BATTLE &&
               mNowScene != SceneType.MAIN_GAME &&
               mNowScene != SceneType.MINI_GAME &&
               mNowScene != SceneType.GACHA&&
                mNowScene != SceneType.TUTORIAL)
            {
                if (mSceneObjectPref[(int)_scene] != null)
                {
                    mSceneObjectPref[(int)_scene] = null;

                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
            }

        }
    }

    /// <summary>
    /// フェードの処理が終わったかを返してくれる
    /// </summary>
    public bool GetFadeFlg()
    {
        return mLoadingManager.GetFadeFlg();
    }
    /// <summary>
    /// 現在のシーンが何かを判別してくれる。
    /// </summary>
    /// <param name="_scene">現在のシーンはこれですか</param>
    public bool CheckNowScene(SceneType _scene)
    {
        return (mNowScene == _scene)?true:false;
    }
    /// <summary>
    /// 前のシーンが何かを返してくれる。
    /// </summary>
    /// <param name="_scene">前のシーンはこれですか</param>
    public bool CheckPrevScene(SceneType _scene)
    {
        return (mPrevScene == _scene) ? true : false;
    }
    /// <summary>
    /// 次のシーンが何かを返してくれる。
    /// </summary>
    /// <param name="_scene">次のシーンはこれですか</param>
    public bool CheckNextScene(SceneType _scene)
    {
        return (mNextScene == _scene) ? true : false;
    }
    /// <summary>
    /// ひとつ前の前のシーンが何かを返してくれる
    /// </summary>
    /// <param name="_scene">ひとつ前の前のシーンはこれですか</param>
    public bool CheckBeforePrevScene(SceneType _scene)
    {
        return (mBeforLastScene == _scene) ? true : false;
    }

    /// <summary>
    /// 現在のシーンを返してくれる
    /// </summary>
    public SceneType GetNowScene()
    {
        return mNowScene;
    }
    /// <summary>
    /// 前のシーンを返してくれる
    /// </summary>
    public SceneType GetPrevScene()
    {
        return mPrevScene;
    }
    /// <summary>
    /// 次のシーンを返してくれる
    /// </summary>
    public SceneType GetNextScene()
    {
        return mNextScene;
    }
    /// <summary>
    /// ひとつ前の前のシーンを返してくれる
    /// </summary>
    public SceneType GetBeforePrevScene()
    {
        return mBeforLastScene;
    }

    /// <summary>
    /// 戻るコールバックから抜ける処理
    /// </summary>
    public void CloseComplete()
    {
        // Pops the topmost close callback; each call needs a matching AddNowLayerCloseCallBack, as
        // RemoveAt on an empty list throws ArgumentOutOfRangeException.
        mLayerCloseList.RemoveAt(mLayerCloseList.Count - 1);
    }

    /// <summary>
    /// 戻るコールバックの追加処理（ダイアログ等の開閉に使う）
    /// </summary>
    public void AddNowLayerCloseCallBack(LayerClose _callBack)
    {
        // The pushed callback becomes the one the Escape key calls.
        mLayerCloseList.Add(_callBack);
    }

    /// <summary>
    /// 現在の戻るボタンに関するコールバック取得（キーが押されたときの処理）
    /// </summary>
    public LayerClose GetNowLayerCloseCallBack()
    {
        // Returns null rather than throwing when no layer is open.
        if (mLayerCloseList.Count == 0)
            return null;

        return mLayerCloseList[mLayerCloseList.Count - 1];
    }
}
