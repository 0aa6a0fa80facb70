/*
 * Loops a ball-throwing animation. After StartAnimation sets the flag, FixedUpdate counts down a
 * five-second interval and starts the _PlayAnimation coroutine whenever no throw is running. The
 * coroutine steps the character through four sprites and uses MoveBall to fly the ball along an
 * arc between the anchors. playFlg stops throws from overlapping. EndAnimation stops the coroutine
 * and clears both flags, so a later StartAnimation can begin again.
 */
using UnityEngine;
using System.Collections;

public class AccessAnimation : MonoBehaviour
{
    #region 定数
    private const float INTERVAL_TIME = 5.0f;       //アニメーション間隔
    private const int   GOAL_PERCENT = 50;
    #endregion

    #region 変数
    [SerializeField]
	private tk2dSpriteController ball;
	[SerializeField]
    [Header("キャラ")]
    private SpriteRenderer chara;
    [SerializeField]
    [Header("キャラ画像リスト")]
    private Sprite[] charaSpriteList;

    [SerializeField]
    [Header("ボール移動アンカー")]
    private Transform[] ballMoveAnchor;

    private bool startFlg = false;              //アニメーションさせるか
    private bool playFlg = false;               //アニメーション中か
    private float animeTime = 0;                //アニメーションの時間
    private float intervalTime = INTERVAL_TIME; //アニメーション開始からの時間
    private float BALL_MOVE_TIME = 1.0f;
    private float BALL_EXPAND_SCALE = 2.0f;
    #endregion

    void Start()
    {
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the countdown runs in
    /// fixed-step time. It keeps counting during a throw, so the next throw starts five seconds
    /// after this one started, not after it ended.
    /// </summary>
    void FixedUpdate()
    {
        //アニメーション開始フラグが立っていたら
        if (startFlg)
        {
            //時間が足りなければ
            if (intervalTime > 0)
            {
                //すすめる
                intervalTime -= Time.deltaTime;
            }

            //アニメーション中じゃなければ
            else if (!playFlg)
            {
                //アニメーション開始
                intervalTime = INTERVAL_TIME;
                StartCoroutine(_PlayAnimation());
            }
        }
    }

    public void Init()
    {
        // This is ignored while the loop runs, so calling Init just before StartAnimation cannot
        // reset a countdown in progress.
        if (startFlg) return;
        intervalTime = INTERVAL_TIME;
    }

    public void StartAnimation()
    {
        if (startFlg) return;
        // Zero so the first throw begins on the next fixed step; each throw then waits the interval
        // from its own start.
        intervalTime = 0.0f;
        startFlg = true;
        animeTime = 0.0f;
    }

    /// <summary>
    /// ボールを投げるコルーチン
    /// </summary>
    IEnumerator _PlayAnimation()
    {
        playFlg = true;
        animeTime = 0.0f;

        // This needs at least three anchors and four character sprites. Anchor 0 is the start and
        // return point, anchor 1 is the outward end, and anchor 2 is where the return leg begins.
        ball.transform.localPosition = ballMoveAnchor[0].localPosition;
        chara.sprite = charaSpriteList[0];

        do
        {
            yield return null;

            // The clamp makes the last frame land exactly at t = 1. For example, with 0.02 s steps
            // the loop runs 50 frames.
            animeTime = Mathf.Min(animeTime + Time.deltaTime, BALL_MOVE_TIME);
            MoveBall(ballMoveAnchor[0].localPosition, ballMoveAnchor[1].localPosition, animeTime / BALL_MOVE_TIME);

        } while (animeTime < BALL_MOVE_TIME);

        chara.sprite = charaSpriteList[1];

        yield return new WaitForSeconds(0.5f);

        chara.sprite = charaSpriteList[2];

        ball.transform.localPosition = ballMoveAnchor[2].localPosition;

        yield return new WaitForSeconds(0.5f);

        chara.sprite = charaSpriteList[3];

        // The return leg runs t from 1 down to 0 on the anchor 0 to anchor 2 line, so the ball
        // flies from anchor 2 back to anchor 0 and grows back to triple size. The whole throw
        // takes about 1 + 0.5 + 0.5 + 1 + 0.5 = 3.5 s, which is shorter than the interval.
        animeTime = BALL_MOVE_TIME;
        do
        {
            animeTime = Mathf.Max(animeTime - Time.deltaTime, 0.0f);
            MoveBall(ballMoveAnchor[0].localPosition, ballMoveAnchor[2].localPosition, animeTime / BALL_MOVE_TIME);

            yield return null;

        } while (animeTime > (0.0f));

        yield return new WaitForSeconds(0.5f);

        playFlg = false;
    }

    /// <summary>
    /// 移動に伴うボールの移動・拡大縮小
    /// </summary>
    void MoveBall(Vector3 _startLocalPos, Vector3 _endLocalPos, float _time)
    {
        // The arc height is Sin(t·π)·100: 0 at both ends and 100 units at t = 0.5. The scale is 1
        // + 2(1 − t): 3 at t = 0, 2 at t = 0.5 and 1 at t = 1.
        ball.transform.localPosition = Vector3.Lerp(_startLocalPos, _endLocalPos, _time) + Vector3.up * Mathf.Sin(_time * Mathf.PI) * 100;
        ball.Scale = Vector2.one * (1.0f + BALL_EXPAND_SCALE * (1 - _time));
    }

    public void EndAnimation()
    {
        // This can stop a throw mid-flight, and the ball and character sprite stay where the last
        // frame left them.
        StopAllCoroutines();
        startFlg = false;
        playFlg = false;
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
