/*
 * Gacha character built on CharacterScript. Init records its starting state, can give it the ball,
 * and routes the capsule's contacts to Hit. Once something outside sets IsThrowStart, Update calls
 * Throw a single time and then counts threwTime. Hit lets a ball pocket the capsule while
 * CanHitNum allows it.
 */
using UnityEngine;

/// <summary>
/// ガチャで動かすキャラクター
/// </summary>
public class GachaCharacter : CharacterScript
{
  #region Inspector参照

  [SerializeField]
  [HeaderAttribute("カーソル")]
  private CharacterCursor cursor;

  [SerializeField]
  [HeaderAttribute("ボール")]
  private GachaBall ball;

  public GachaBall Ball
  {
    get { return ball; }
  }

  [SerializeField]
  [HeaderAttribute("カプセル")]
  private GachaCapsule capsule;

  #endregion

  /// <summary>ロックオン先</summary>
  private GachaCharacter target;

  private Vector3 startPos;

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

  public bool IsFive { get; set; }

  private float threwTime;
  public float ThrewTime
  {
    get
    {
      return threwTime;
    }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public void Init(bool _haveBall = true)
  {
    rigid = GetComponent<Rigidbody>();
    // All three positions start equal, so the first Update sees no movement.
    nowPos = prevPos = startPos = transform.position;
    kickPowerCorr = 1.5f;


    threwTime = 0.0f;
    isBallKick = false;
    charaCollider = obj.GetComponent<CapsuleCollider>();
    // World-space height is the collider height times the model's Y scale; for example, 2 × 0.5 =
    // 1.
    charaHeight = charaCollider.height * obj.localScale.y;



    if (_haveBall)
    {
      if (cursor != null)
      {
        cursor.transform.SetLocalEulerAnglesY(0);
        transform.SetLocalEulerAnglesY(0);
      }

      if (ball != null)
      {

        ball.Init();
        // The ball manager marks the ball as held before Catch attaches it.
        CAC.BM.SetBallState(BallManager.BallState.KEEP);
        ball.Catch(this);
      }
    }

    if (capsule != null)
    {
      // Capsule contacts take the same Hit path as this character's own collisions.
      capsule.hitCallBack = new GachaCapsule.Hit(Hit);
    }

    actionState = ActionState.STEAL;
  }

  /// <summary>
  /// ターゲットとカーソルの方向をロックオン
  /// </summary>
  /// <param name="_target"></param>
  public void LockOnTarget(GachaCharacter _target)
  {
    target = _target;
    // Turns the cursor's yaw toward the target.
    cursor.transform.SetLocalEulerAnglesY(CalcManager.Rot(target.transform.position - transform.position));
    LookCursorDir();
  }

  public void StartGacha()
  {
    Debug.Log("StartGacha");

    isThrowStart = true;
    // Allows exactly one capsule hit for this throw; Hit decrements the count.
    ball.CanHitNum = 1;


    
  }

  public void StartRareGacha()
  {
    Debug.Log("StartRareGacha");

    isThrowStart = true;
    // Sets the same state as StartGacha.
    ball.CanHitNum = 1;

  }

  #region Update

  void Update()
  {

    prevPos = nowPos;
    nowPos = transform.position;
    UpdateShadowPos();

    if (throwAnimationTime > 0)
    {
      // 投げるアニメーションを再生
      throwAnimationTime -= Time.deltaTime;
      if (throwAnimationTime <= 0)
      {
        ResetMotion();

      }
    }

    // 移動アニメーションを再生
    MoveAnimation();
    // 投げる処理
    // ガチャベース側からタイミングを取る
    if (isThrowStart == false) { return; }
    // 投げ風距離が計算できているなら他の処理はしない
    if (isBallKick == true)
    {
      // isBallKick stays true until Init runs again, so Throw runs once per round.
      threwTime += Time.deltaTime;
      return;
    }
    // キックフラグがあったらここで求める
    Throw(1.0f);

  }

  #endregion


  public void Throw(float _power)
  {

    // パワーを乗算して投げる
    isBallKick = true;

    // Order: record the stand position, play the animation, launch the ball, push it down by a 0.5
    // impulse, then mark it FREE.
    ball.SetLastStandPos(this);

    ThrowAnimation();
    CAC.BM.Throw(_power, this, null);

    // 高さだけ補正
    ball.GetRigid().AddForce(Vector3.down * 0.5f, ForceMode.Impulse);

    CAC.BM.SetBallState(BallManager.BallState.FREE);

    SingletonCustom<AudioManager>.Instance.SePlay(
    AudioManager.SE_INDEX.PASS, false);


    cursor.ResetGauge();

  }


  #region 当たり判定メソッド

  /// <summary>
  /// 当たり判定
  /// </summary>
  private void OnTriggerEnter(Collider _col)
  {
    Hit(_col.gameObject);
  }
  /// <summary>
  /// 当たり判定
  /// </summary>
  private void OnTriggerStay(Collider _col)
  {
  }

  /// <summary>
  /// 当たり判定
  /// </summary>
  private void OnCollisionEnter(Collision _col)
  {
    Hit(_col.gameObject);
  }

  /// <summary>
  /// 当たり判定
  /// </summary>
  private void OnCollisionStay(Collision _col)
  {
  }

  #endregion
  /// <summary>
	/// 当たり判定
	/// </summary>
  public void Hit(GameObject _obj)
  {
    // Counts only ball contacts, and only while the capsule isn't pocketed. CanHitNum (1 from
    // StartGacha) caps how many hits can pocket it.
    if (capsule != null && !capsule.IsPocketIn && _obj.tag == "Ball")
    {
        
      if (ball.CanHitNum <= 0)
      {
        return;
      }

      ball.CanHitNum--;

      // The capsule moves to this character's parent so the knockback doesn't carry it, and
      // physics takes over. Destroying this object's iTween component stops its running tween.
      capsule.transform.parent = transform.parent;
      capsule.SetIsPocketIn(true);
      capsule.Rigid.isKinematic = false;
      CharaKnockBack(true);
      runEffect.Stop();
      Destroy(GetComponent<iTween>());
    }
  }

}
