/*
 * Holds the ball for a mini-game thrower and releases it on the first tap. Init must run first: it
 * caches the rigidbody, seeds both positions, initialises the ball, puts it in the KEEP state and
 * hands it to this character. Update counts down the throw animation every frame but does nothing
 * more until IsThrowStart is set. After that it polls the controller and throws once, because
 * isBallKick then blocks all further taps.
 */
using UnityEngine;

/// <summary>
/// ミニゲームキャラクタークラス
/// </summary>
public class MiniGameCharacter : CharacterScript
{

    [SerializeField, Header("カーソル")]
    private CharacterCursor cursor;
    [SerializeField, Header("ボール")]
    private MiniGameBall ball;
    private float SHOOT_NEED_TIME = 1.0f;
    private float ballStealCheckInterval;

    private bool isThrowStart;
    public bool IsThrowStart
    {
        get
        {
            return isThrowStart;
        }

        set
        {
            isThrowStart = value;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //剛体取得
        rigid = GetComponent<Rigidbody>();

        //座標更新
        nowPos = prevPos = transform.position;

        ball.Init();
        kickPowerCorr = 2.5f;

        //ボール状態更新
        CAC.BM.SetBallState(BallManager.BallState.KEEP);
        ball.Catch(this);
    }

    /// <summary>
    /// 各フレーム更新
    /// </summary>
    private void Update()
    {
        // Placed before the IsThrowStart check so the throw pose is still reset once the timer
        // crosses zero, even if throwing is switched off.
        if (throwAnimationTime > 0.0f)
        {
            throwAnimationTime -= Time.deltaTime;
            if (throwAnimationTime <= 0.0f)
            {
                ResetMotion();
            }
        }

        //投球開始前は処理しない
        if (!isThrowStart)
        {
            return;
        }

        //座標補正
        prevPos = nowPos;
        nowPos = transform.position;

        //コントローラー更新
        SingletonCustom<ControllerManager>.Instance.UpdateMethod();
        
        //投球後の入力拒否
        if (isBallKick)
        {
            return;
        }
        //プレイヤー
        if (SingletonCustom<ControllerManager>.Instance.IsTap(0))
        {
            // Player 0's tap always throws at full power 1.0.
            Throw(1.0f);
        }
    }

    /// <summary>
    /// 投げる
    /// </summary>
    /// <param name="_power">パワー</param>
    private void Throw(float _power)
    {
        // Set first so later Updates return before reading input; nothing in this class sets it
        // back.
        isBallKick = true;
        ball.SetLastStandPos(this);
        ThrowAnimation();
        CAC.BM.Throw(_power, this, null);
        // A downward impulse of 0.7 is added on top of the throw, then the FREE state lets
        // MiniGameBall start its rotation.
        ball.GetRigid().AddForce(Vector3.down * 0.7f, ForceMode.Impulse);
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.PASS);
    }

    /// <summary>
    /// トリガーに入っている時に呼ばれる
    /// </summary>
    /// <param name="_col"></param>
    void OnTriggerStay(Collider _col)
    {
    }

    /// <summary>
    /// 当たった時に呼ばれる(剛体があると動作する)
    /// </summary>
    /// <param name="_col"></param>
    void OnCollisionEnter(Collision _col)
    {

    }

    /// <summary>
    /// 当たっている時に呼ばれる(剛体がないと動作しない)
    /// </summary>
    /// <param name="_col"></param>
    void OnCollisionStay(Collision _col)
    {

    }
}
