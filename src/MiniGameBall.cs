/*
 * Tracks the mini-game ball each frame and turns its collisions into sounds and a drop flag.
 * Update shifts the current position into the previous one before reading the transform, so
 * GetMoveVec returns the last frame's displacement. It then runs the base overlap and shadow
 * updates, and spins the ball only while CAC.BM reports the FREE state. IsDrop is raised by
 * touching a Field-tagged collider or entering a CheckCollider trigger; this class never clears
 * it.
 */
using UnityEngine;

/// <summary>
/// ミニゲームボールクラス
/// </summary>
public class MiniGameBall : BallScript
{
    [SerializeField]
    private Scene_MiniGame sceneMiniGame;
    public bool IsDrop { get; set; }
    private bool doShoot;
    private float shootSpeed = 0.4f;
    [SerializeField]
    private GameObject goalEffect;

    public void Update()
    {
        //座標補正
        prevPos = nowPos;
        nowPos = transform.position;

        //オーバーラップチェック
        CheckOverlap();

        //影
        UpdateShadow();

        if (CAC.BM.CheckBallState(BallManager.BallState.FREE))
        {
            //回転更新
            MoveRot();
        }
    }

    public Vector3 GetMoveVec()
    {
        // Displacement over the last Update, e.g. previous (0,1,0) and current (0,1.2,0) give
        // (0,0.2,0).
        return nowPos - prevPos;
    }

    /// <summary>
    /// 当たった時に呼ばれる(剛体があると動作する)
    /// </summary>
    /// <param name="_col"></param>
    void OnCollisionEnter(Collision _col)
    {
        if (_col.gameObject.tag != "Character")
        {
            // Any hit on a non-Character object plays the court sound, so a MiniGameTarget hit
            // plays both this and the panel sound.
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.COURT_HIT,false,0.0f,0.5f);
        }

        if(_col.gameObject.tag == "MiniGameTarget")
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.PANEL_HIT);
        }

        if (_col.gameObject.tag == "Field")
        {
            // Landing on the field counts as a drop just like entering the check trigger below.
            IsDrop = true;
        }
    }

    void OnCollisionStay(Collision _col)
    {
    }

    /// <summary>
    /// 飛んできたゴールが当たった場合
    /// </summary>
    /// <param name="_col"></param>
    private void OnTriggerEnter(Collider _col)
    {
        if (_col.gameObject.tag == "CheckCollider")
        {
            IsDrop = true;
        }
    }
}
