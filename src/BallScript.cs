/*
 * Drives a physics ball through the states reported by BallManager (FREE, KEEP, JUMP_BALL,
 * THROW_IN) and keeps its visual object, shadow, outline and trail in step with it. Init must run
 * before anything else because it caches the Rigidbody and SphereCollider, and UpdateMethod is
 * then called from outside once per frame. Catch parents the ball to a character, ResetPos returns
 * it to the field anchor, and the collision callbacks handle bounces, jump-ball re-tosses and
 * court-out checks. Along the way the ball records the last hitting, catching and throwing
 * characters and a pending temporarily-out character, which is settled on the next catch or
 * bounce.
 */
using System.Collections;
using UnityEngine;
/// <summary>ボールを制御するクラス</summary>
public class BallScript : MonoBehaviour {
    /// <summary>
    /// Type of the lastBoundBallArea and nowBallArea fields.
    /// </summary>
    public enum BallArea {
        IN_1P,
        OUT_1P,
        IN_2P,
        OUT_2P,
        COURT_OUT,
    }
    /// <summary>白線を有効にするボールとの距離</summary>
	protected const float OUTLINE_DISTANCE_BORDER = 4f;
    /// <summary>高速ボールと通常ボールを分けるボーダー</summary>
    protected static float FAST_BALL_BORDER = 0.75f;
    /// <summary>停止ボールと通常ボールを分けるボーダー</summary>
    protected static float SLOW_BALL_BORDER = 0.1f;
    /// <summary>ボールの状態【キャッチ】用の位置情報の構造体</summary>
    public struct CatchPos {
        public Vector3 stand;
        public Vector3 shoot;
        public Vector3 charge;
        public Vector3 catchSuccess;
        public CatchPos(
            Vector3 _stand,
            Vector3 _shoot,
            Vector3 _charge,
            Vector3 _catchSuccess
            ) {
            stand = _stand;
            shoot = _shoot;
            charge = _charge;
            catchSuccess = _catchSuccess;
        }
    }
    /// <summary>
    /// Assigned in Init or TutorialInit; most members dereference it, so one of those must run
    /// first.
    /// </summary>
    protected Rigidbody rigid;
    [SerializeField]
    [Header("オブジェクト")]
    protected Transform obj;//ボールのオブジェクト
    protected Vector3 defPos;
    /// <summary>
    /// prevPos and nowPos are rolled once per UpdateMethod, and their difference drives the spin in
    /// MoveRot and GetMoveVec.
    /// </summary>
    protected Vector3 prevPos;
    protected Vector3 nowPos;
    /// <summary>
    /// Where a JUMP_BALL reset puts the ball.
    /// </summary>
    protected Vector3 startPos;
    /// <summary>
    /// Written only through SetLineOutPos and used as the THROW_IN reset point.
    /// </summary>
    protected Vector3 lineOutPos;
    protected BallArea lastBoundBallArea; // 最後にバウンドしたエリア
    protected BallArea nowBallArea;
    protected CharacterScript lastHitChara;
    protected bool isOutfieldLastHitChara;
    protected CharacterScript lastCatchChara;
    protected CharacterScript lastThrowChara;// ボール持っているキャラ(BallStateがKeepならThrowCharaとおなじ)
    protected Vector3 lastStandPos;          // Throwしたキャラの投げた位置
    /// <summary>
    /// Settled by the next Catch (safe if the catcher is on the same team, out otherwise) or by the
    /// next bounce off anything but a character (out).
    /// </summary>
    protected CharacterScript tempOutChara; // 置きラインを越えられないように一時的に外野にするキャラ
    protected bool isAir;
    protected bool isBound;     // ボールがバウンドしたか
    protected bool isForceDrop; // キャラに当たったときにHitされたモーションを行わせるか
    protected SuperShootEffect superEffect;     // スーパーシュートエフェクト
    [SerializeField]
    [Header("ボールの影")]
    protected tk2dSpriteController ballShadow;   // ボールの影
    [SerializeField]
    [Header("ボールレンダラー")]
    protected MeshRenderer ballRenderer;   // ボールレンダラー
    [SerializeField]
    [Header("軌跡エフェクト")]
    protected TrailRenderer afterEffect;
    [SerializeField]
    [Header("拾う判定の拡大用コライダー")]
    protected SphereCollider pickUpCollider;
    /// <summary>
    /// Cleared by Catch and by the first bounce.
    /// </summary>
    protected bool usePassGravity; // パス用の追加重力を使用するか
    protected float passAddGravity;
    protected SphereCollider collider;
    protected float BALL_ROT_SPEED = 3000; // スピン
    protected Vector3 SHADOW_SIZE_MIN = new Vector3(0.5f, 1f, 0.5f); // 影の最小サイズ
    protected float SHADOW_ALPHA_DFE = 0.75f;                                       // 影のα値MAX
    /// <summary>
    /// The pick-up radius grows linearly from 0 to EXPANSION_RADIUS over EXPANSION_TIME; after 2.5
    /// s it is 0.5 × 1.5 = 0.75.
    /// </summary>
    protected float EXPANSION_TIME = 5f;                          // 拾う判定が広くなるまでの時間
    protected float EXPANSION_RADIUS = 1.5f;                        // 拾う判定が拡張し終わったときの当たり判定
    /// <summary>
    /// SettingThrowPosition and SettingShootPosition both use the shoot offset.
    /// </summary>
    protected CatchPos catchPos = new CatchPos (
        //stand
        new Vector3 (0.35f, 0.5f, 0.62f),
        //shoot
        new Vector3(0.0f, 0.713f, 0.70f),
        //charge
        new Vector3(0.50f, 0.8f, 0.50f),
        //catchSuccess
        new Vector3(0.0f, 0.5f, 0.62f)
        );
    public Color outlineColor;
    /// <summary>
    /// While isOverlap is true the collider is a trigger; CheckOverlap clears it once nothing is
    /// found nearby.
    /// </summary>
    protected bool isOverlap;                   // キャラクターと重なっているかどうか
    protected float overlapCheckTime;           // 重なっているかどうかを調査する時間
    protected float OVERLAP_CHECK_TIME = 0.05f; // 調査する時間
    public static float FastBallBorder { get { return FAST_BALL_BORDER; } }
    public static float SlowBallBorder { get { return SLOW_BALL_BORDER; } }
    public bool IsOutfieldLastHitChara { get { return isOutfieldLastHitChara; } set { isOutfieldLastHitChara = value; } }
    /// <summary>ボールが浮いてるかどうか</summary>
    public bool IsAir { get { return isAir; } set { isAir = value; } }
    /// <summary>ボールがバウンドしているかどうか</summary>
    public bool IsBound { get { return isBound; } set { isBound = value; } }
    /// <summary>キャラに当たった時に強制的に落とすかどうか</summary>
    public bool IsForceDrop { get { return isForceDrop; } set { isForceDrop = value; } }
    /// <summary>
    /// False whenever no super effect has been spawned.
    /// </summary>
    public bool IsSuper { get { return (superEffect != null) ? superEffect.IsPlay : false; } }
    /// <summary>
    /// Picks a red outline for the listed AreaNo values and yellow otherwise, then records the
    /// starting position.
    /// </summary>
    public void Init () {
        rigid = GetComponent<Rigidbody> ();
        collider = GetComponent<SphereCollider> ();
        outlineColor = ColorPalet.yellow;
        if ( CAC.FM.AreaNo == 3 // 体育館 (ワールド３)
            || CAC.FM.AreaNo == 5 // ロケット (ワールド5)
            || CAC.FM.AreaNo == 9 // カジノ (ワールド9)
            || CAC.FM.AreaNo == 12 // ツアー:東京
            || CAC.FM.AreaNo == 13 // ツアー:パリ
            || CAC.FM.AreaNo == 14 // ツアー:古代
            || CAC.FM.AreaNo == 15 // ツアー:クレソンカップ
            ) {
            outlineColor = ColorPalet.red;
        }
        // All four positions start equal, so the first frame's movement vector is zero.
        defPos = startPos = nowPos = prevPos = transform.position;
    }
    /// <summary>
    /// Order matters here: the position roll must happen before MoveRot so the spin uses this
    /// frame's displacement, and the outline color is worked out fresh each frame from a black
    /// default.
    /// </summary>
    public void UpdateMethod () {
        // オブジェクトがY=0ならisAir=falseにするタイミング
        if ( transform.position.y <= CAC.FM.GetAnchors().CenterCircle.position.y - BallSize() ) {
            isAir = false;
        }
        // 重なってるかどうか調査 
        CheckOverlap();
        // アフターエフェクト表示非表示
        afterEffect.enabled = CAC.BM.CheckBallState(BallManager.BallState.FREE);

        // 移動ベクトル用
        prevPos = nowPos;
        nowPos = transform.position;
        // 影の制御
        UpdateShadow();
        // パス用追加重力使用時の制御
        if ( usePassGravity ) {
            rigid.AddForce ( Vector3.down * passAddGravity * Time.deltaTime );
        }
        Color outLineColor = ColorPalet.black;
        bool isJumpBallFall = false;
        // ジャンプボールが終わり地面についた後の制御(落下中)
        if ( CAC.BM.CheckBallState ( BallManager.BallState.JUMP_BALL ) ) {
            // First outline case: during a jump ball, the ball is falling and
            // CalcManager.CheckRange accepts a local height between 0 and 7.
            if ( CalcManager.CheckRange ( transform.localPosition.y, 0, 7 ) ) {
                if ( rigid.velocity.y < 0 ) {
                    // 白線を有効にする
                    outLineColor = outlineColor;
                    isJumpBallFall = true;
                }
            }
        }
        // Throwをしているか、ボールが地面に一度もついていないときに白線を有効にする
        if ( !isJumpBallFall && lastThrowChara != null && !isBound && CAC.BM.CheckBallState ( BallManager.BallState.FREE ) && !CAC.BM.CheckPrevThrowPass() ) {
            float distance = CAC.MCM.MetaAi.GetDistanceFromBall ( lastThrowChara.TeamNo, 0, false );
            if ( distance < OUTLINE_DISTANCE_BORDER ) {
                // 白線を有効にする
                outLineColor = outlineColor;
            }
        }
        SetOutlineColor( outLineColor );
        // ゲーム中しかボールを制御しない
        if ( !CAC.MGM.CheckInPlayOrEndWait() ) {
        } else if ( CAC.BM.CheckBallState ( BallManager.BallState.FREE ) ) {
            MoveRot();
            obj.SetPosition ( transform.position.x, transform.position.y, transform.position.z );
            // ボールの速さ制限
            if ( rigid.velocity.magnitude <= 0.1f ) {
                rigid.velocity = rigid.velocity.normalized * 0.1f;
            }
        } else if ( CAC.BM.CheckBallState ( BallManager.BallState.KEEP ) ) {
            if ( CAC.MCM.GetHaveBallChara() != null && CAC.MCM.GetHaveBallChara().CheckActionState ( CharacterScript.ActionState.STANDARD ) ) {
                obj.SetPosition ( transform.position.x,
                                  transform.position.y,
                                  transform.position.z );
            } else obj.SetPosition ( transform.position.x,
                                     transform.position.y,
                                     transform.position.z );
        } else {
            obj.SetPosition ( transform.position.x,transform.position.y,transform.position.z );
        }
    }
    /// <summary>
    /// The shadow keeps its own height and follows the object's x and z; ratio is the combined
    /// height divided by 4, capped at 1.
    /// </summary>
    protected void UpdateShadow () {
        ballShadow.gameObject.SetActive ( transform.localPosition.y >= 0 );
        if ( ballShadow.gameObject.activeSelf ) {
            ballShadow.transform.SetPosition(obj.transform.position.x, ballShadow.transform.position.y, obj.transform.position.z);
            float ratio = Mathf.Min((transform.localPosition.y + obj.localPosition.y) / 4.0f, 1.0f);
            // At a combined height of 1, ratio is 0.25, so the scale is max(0.75, 0.5) = 0.75 and
            // alpha is max(0.5625, 0.25) = 0.5625; from height 2 the scale stays at 0.5.
            ballShadow.transform.SetLocalScale(Mathf.Max((1f - ratio), SHADOW_SIZE_MIN.x), Mathf.Max((1f - ratio), SHADOW_SIZE_MIN.x), 1f);
            ballShadow.ColorA = Mathf.Max((1 - ratio) * SHADOW_ALPHA_DFE, 0.25f/*ボール重かったから結構薄くした*/);
        }
    }
    public void JumpBallToss() {
        // The impulse is random, so each toss peaks at a slightly different height.
        rigid.AddForce ( Vector3.up * Random.Range ( 1.35f, 1.44f ), ForceMode.Impulse ); // 大体キャラ３人位の高さでトスするために調整した値
    }
    protected void MoveRot() {
		// The axis is the normalized move direction passed through CalcManager.PosRotation2D with
		// 90 about Y, scaled by the distance moved, BALL_ROT_SPEED and the frame time.
		obj.Rotate ( CalcManager.PosRotation2D((nowPos - prevPos).normalized,CalcManager.mVector3Zero,90,CalcManager.AXIS.Y ) * CalcManager.Length ( nowPos, prevPos ) * BALL_ROT_SPEED * Time.deltaTime, Space.World );
	}
    /// <summary>
    /// Reparents the ball to the field anchor and stops it; JUMP_BALL puts it back at startPos with
    /// physics on, THROW_IN parks it kinematic at lineOutPos, and other states keep the current
    /// position.
    /// </summary>
    public void ResetPos () {
        transform.parent = CAC.FM.GetObjAnchor();
        rigid.velocity = CalcManager.mVector3Zero;
        rigid.angularVelocity = CalcManager.mVector3Zero;
        switch (CAC.BM.GetBallState ()) {
            case BallManager.BallState.JUMP_BALL:
                transform.position = startPos;
                rigid.isKinematic = false;
                break;
            case BallManager.BallState.THROW_IN:
                rigid.isKinematic = true;
                transform.position = lineOutPos;
                break;
        }
        // Clearing the trail keeps it from drawing a streak to the reset point.
        afterEffect.Clear ();
    }

    /// <summary>
    /// Each placement setter arms the overlap check first, because the new spot can sit inside a
    /// character; the collider stays a trigger until it is clear.
    /// </summary>
    public void SettingStandPosition() {
        SetOverlapCheck();
        transform.localPosition = catchPos.stand;
    }

    public void SettingThrowPosition() {
        SetOverlapCheck();
        transform.localPosition = catchPos.shoot;
    }

    public void SettingShootPosition() {
        SetOverlapCheck();
        transform.localPosition = catchPos.shoot;
    }

    public void SettingChargePosition() {
        SetOverlapCheck();
        transform.localPosition = catchPos.charge;
    }

    public void SettingCatchSuccessPosition() {
        SetOverlapCheck();
        transform.localPosition = catchPos.catchSuccess;
    }
    /// <summary>LineOutのポジションを設定する</summary>
    /// <param name="_lineOutPos">LineOutのポジション.</param>
    public void SetLineOutPos ( Vector3 _lineOutPos ) {
        lineOutPos = _lineOutPos;
    }
    /// <summary>
    /// Mirrors ResetPos's choice; any other state falls back to startPos.
    /// </summary>
    public Vector3 GetResetPos ( BallManager.BallState _state ) {
        switch ( _state ) {
            case BallManager.BallState.JUMP_BALL:return startPos;
            case BallManager.BallState.THROW_IN:return lineOutPos;
        }
        return startPos;
    }
    /// <summary>キャラがボールをキャッチしたときの処理</summary>
    /// <param name="_chara">キャッチしたキャラ</param>
    public void Catch(CharacterScript _chara) {
        SetOverlapCheck();
        rigid.velocity = CalcManager.mVector3Zero;
        // Kinematic so physics cannot pull the ball away from its new parent.
        rigid.isKinematic = true;
        transform.parent = _chara.transform;
        // Resetting isBound also makes a running ExpansionPickUpCollider shrink and stop.
        isBound = false;
        if ( usePassGravity ) {
            passAddGravity = 0;
            usePassGravity = false;
        }
        if ( tempOutChara != null ) {
            if ( _chara.TeamNo == tempOutChara.TeamNo ) {
                CAC.MGM.SafeChara ( tempOutChara.TeamNo, tempOutChara.CharaNo );
                tempOutChara = null;
                isForceDrop = false;
            } else {
                CAC.MGM.OutChara ( tempOutChara.TeamNo, tempOutChara.CharaNo );
                tempOutChara = null;
                isForceDrop = false;
            }
        }
        // In other states the local position is not set here, so the ball stays where the
        // reparenting left it.
        switch ( CAC.BM.GetBallState () ) {
            case BallManager.BallState.KEEP:
                transform.localPosition = catchPos.stand;
                break;
            case BallManager.BallState.THROW_IN:
                transform.localPosition = catchPos.stand;
                break;
        }
        // A catch-success pose overrides the KEEP or THROW_IN placement.
        if ( _chara.CheckActionState ( CharacterScript.ActionState.CATCH_SUCCESS ) ) {
            transform.localPosition = catchPos.catchSuccess;
        }
        // Colorを戻す
        SetAfterEffectColor(ColorPalet.white);
        if ( superEffect != null ) superEffect.Stop();

        SetLastHitChara ( _chara );
        SetLastCatchChara ( _chara );
    }
	public void Release() {
	}

    //キャラクターが重なっているかどうかチェックする
    protected void SetOverlapCheck() {
        overlapCheckTime = OVERLAP_CHECK_TIME;
        isOverlap = true;
        SetIsTrigger ( true);
    }
    //重なっているかどうかを調査
    protected void CheckOverlap () {
        if ( isOverlap ) {
            overlapCheckTime -= Time.deltaTime;

            if ( overlapCheckTime <= 0 ) {
                overlapCheckTime = OVERLAP_CHECK_TIME;

                //オブジェクトを重なり物が入る
                Collider[] overlaps = Physics.OverlapSphere ( transform.position, BallSize () * 0.5f, LayerMask.GetMask ( new string[] { "Character", "Goal", "Object" } ) );
                //何も重なってないとき
                if ( overlaps.Length == 0 ) {
                    isOverlap = false;
                    SetIsTrigger ( false );
                }
            }
        }
    }
    /// <summary>ボールの状態がFreeの時にボールがケージを飛び出したかどうか</summary>
    protected void CheckOutOfBounds () {
        if ( CAC.MGM.CheckInPlay () && CAC.BM.CheckBallState ( BallManager.BallState.FREE ) ) {
            // コートラインを超えていないか
            if ( CAC.FM.CheckInCourt( transform.position ) == false ) {
                CAC.MGM.OutCourt();
                Debug.Log ( "ラインをわった座標 = " + transform.position + " : lineOutPos = " + lineOutPos );
                SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.WHISTLE_SHORT );
            }
        }
    }
    /// <summary>バウンドしたときの波紋エフェクトを生成</summary>
    protected void CreateBoundEffect () {
        // Parented to the field anchor so the ripple stays where the bounce happened.
        Instantiate ( Resources.Load( ResourceName.EFFECT_WAVE ),transform.position,Quaternion.identity,CAC.FM.GetObjAnchor());
    }
    /// <summary>スーパーシュートの時にボールにエフェクトを付ける</summary>
    public void SetSuperEffect () {
        // Parented to the ball so it follows it; IsSuper reads it, and Catch and the bounce
        // handling stop it.
        superEffect = (Instantiate ( Resources.Load( ResourceName.EFFECT_SUPER_SHOOT ), transform.position, Quaternion.identity,transform ) as GameObject).GetComponent<SuperShootEffect>();
    }
    /// <summary>
    /// Waits one frame, then enables the pick-up collider and grows it each frame; as soon as
    /// isBound is false the radius drops to 0 and the collider is disabled.
    /// </summary>
    protected IEnumerator ExpansionPickUpCollider () {
        if ( pickUpCollider == null ) yield break;
        yield return null;
        pickUpCollider.enabled = true;
        float timer = 0;
        while (true) {
            timer += Time.deltaTime;
            pickUpCollider.radius = Mathf.Clamp01( timer / EXPANSION_TIME ) * EXPANSION_RADIUS;
            if ( !isBound ) {
                pickUpCollider.radius = 0f;
                pickUpCollider.enabled = false;
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Any contact marks the ball grounded; a jump ball returns early so none of the bounce
    /// handling below runs.
    /// </summary>
    private void OnCollisionEnter ( Collision _col ) {
        // 投げ方による衝突処理切り替え
        isAir = false;
		if ( CAC.BM.CheckBallState ( BallManager.BallState.JUMP_BALL ) ) {
			// A field touch re-tosses only once the timer read with BallState.MAX reaches 0.2; the
			// timer is reset after the toss, so the next re-toss waits again.
			if ( _col.gameObject.tag == "Field" && CAC.BM.GetStateTime(BallManager.BallState.MAX) >= 0.2f ) {
				CAC.Ball.GetRigid ().velocity = CalcManager.mVector3Zero;
				// ジャンプボール再開
				JumpBallToss();
				CAC.BM.ResetStateTime( BallManager.BallState.MAX );
			}
			return;
		} else if ( CAC.BM.CheckBallState ( BallManager.BallState.FREE ) ) {
            if ( _col.gameObject.tag == "Character" ) {
                SingletonCustom<AudioManager>.Instance.SePlay ( AudioManager.SE_INDEX.CHARA_HIT);
            } else {
                SingletonCustom<AudioManager>.Instance.SePlay ( AudioManager.SE_INDEX.COURT_HIT);
            }
		}
		// Bounce handling runs only for non-character contacts while physics is active, so a held
		// ball never counts.
		if ( _col.gameObject.tag != "Character" && !rigid.isKinematic ) {
            if ( _col.gameObject.tag == "Field" ) {
                // The ripple appears on the first field bounce, or on any field bounce while a
                // temporary out is pending.
                if ( !isBound || tempOutChara != null ) {
                    CreateBoundEffect();
                }
            }
            // First bounce only: pass gravity is dropped and the pick-up expansion starts; later
            // bounces skip this because isBound is already set.
            if ( !isBound ) {
                if ( usePassGravity ) {
                    passAddGravity = 0;
                    usePassGravity = false;
                }
                StartCoroutine ( ExpansionPickUpCollider() );
            }
			isBound = true;
            if ( superEffect != null ) superEffect.Stop();
			// コートラインを超えていないか
			CheckOutOfBounds ();
			// 置きライン周りは身体を張ってるから通過できるべきだと思うの
			if ( tempOutChara ) {
				CAC.MGM.OutChara ( tempOutChara.TeamNo, tempOutChara.CharaNo );
				tempOutChara = null;
                isForceDrop = false;
            }
        }
    }
	/// <summary>
	/// Keeps checking the court line while the ball rests or rolls against a surface.
	/// </summary>
	private void OnCollisionStay ( Collision _col ) {
		if ( _col.gameObject.tag != "Character" && !rigid.isKinematic ) {
			CheckOutOfBounds ();
		}
	}
	/// <summary>ボールの状態がFreeの時にwallトリガーにボールが衝突したかどうか</summary>
	/// <param name="_col">trigger</param>
	private void OnTriggerEnter ( Collider _col ) {
		// コートラインを超えていないか
		if ( CAC.BM.CheckBallState ( BallManager.BallState.FREE ) ) {
			if ( _col.tag == "HorizontalWall" || _col.tag == "VerticalWall" ) {
				CheckOutOfBounds ();
			}
		}
	}
    public Vector3 GetLineOutPos () { return lineOutPos; }
    public Vector3 GetDefPos () { return defPos; }
    public Rigidbody GetRigid () { return rigid; }
	public SphereCollider GetCollider() { return collider; }
    public Vector3 GetStartPos () { return startPos; }
    /// <summary>
    /// Diameter in collider units, twice the radius.
    /// </summary>
    public float BallSize () { return collider.radius * 2f; }
    /// <summary>
    /// With _rigid the velocity scaled by 0.075; otherwise this frame's displacement from
    /// UpdateMethod.
    /// </summary>
    public Vector3 GetMoveVec ( bool _rigid = false ) { if ( _rigid ) return GetRigid ().velocity * 0.075f; else return nowPos - prevPos; }
    /// <summary>
    /// With gravity -9.81, a pass gravity of 200 and a mass of 1 this returns -209.81, or 209.81
    /// when _isMinus is false.
    /// </summary>
    public float GetBallGravity(bool _isMinus = true)
    {
        float grav = Physics.gravity.y;

        // もしパス用の重力が入っているならば
        if (usePassGravity)
        {
            grav -= passAddGravity / rigid.mass;
        }

        if (_isMinus == false) grav = -grav;

        return grav;
    }
    //各ボール持ちキャラクター取得関数-----------
    public CharacterScript GetLastHitChara () { return lastHitChara; }
    public CharacterScript GetLastCatchChara () { return lastCatchChara; }
    public CharacterScript GetLastThrowChara () { return lastThrowChara; }
    public Vector3 GetLastThrowPos () { return lastStandPos; }
    public CharacterScript GetTempOutChara () { return tempOutChara; }
    //---------------------------------------------
    public void SetGhost ( bool _flg ) { GetCollider ().isTrigger = _flg; rigid.useGravity = ! _flg; }
    public void SetIsTrigger ( bool _flg ) { GetCollider ().isTrigger = _flg; }
    public void SetMaterial ( Material _mat ) { ballRenderer.material = _mat; }
    public void SetOutlineColor ( Color _color ) { ballRenderer.material.SetColor ( "_OutlineColor", _color ); }
    /// <summary>
    /// The trail starts at alpha 0.01 and fades to 0 in the given color.
    /// </summary>
    public void SetAfterEffectColor ( Color _color ) { _color.a =  0.01f; afterEffect.startColor = _color; _color.a = 0; afterEffect.endColor = _color; }
    //ボール持ちキャラクター設定関数------------
    public void SetLastHitChara ( CharacterScript _lastHitChara ) {
        lastHitChara = _lastHitChara;
        // The outfield flag is copied at the moment of setting and does not follow later changes
        // on the character.
        if ( _lastHitChara != null ) IsOutfieldLastHitChara = _lastHitChara.IsOutfield;
    }
    public void SetLastCatchChara ( CharacterScript _lastCatchChara ) { lastCatchChara = _lastCatchChara; }
    public void SetLastThrowChara ( CharacterScript _lastThrowChara ) { lastThrowChara = _lastThrowChara; }
    /// <summary>
    /// Records the thrower's current world position.
    /// </summary>
    public void SetLastStandPos ( CharacterScript _throwChara ) { SetLastStandPos ( _throwChara.transform.position, _throwChara.TeamNo ); } //最後に投げた人の位置
    public void SetLastStandPos ( Vector3 _lastStandPos, int _teamNo ) { lastStandPos = _lastStandPos; } //最後に投げた人の位置
    //-----------------------------------------

    /// <summary>ボールの追加重力設定</summary>
    /// <param name="_addGravity">追加重力値(200くらい)</param>
    public void SetPassGravity ( float _addGravity ) {
        passAddGravity = _addGravity;
        usePassGravity = true;
    }
    public void SetTempOutChara ( CharacterScript _hitChara ) { tempOutChara = _hitChara; }
    public bool CheckLastThrowChara ( int _teamNo ) { if ( lastThrowChara == null ) return false; return lastThrowChara.TeamNo == _teamNo; }
    /// <summary>
    /// A missing thrower gives false here and in the checks around it.
    /// </summary>
    public bool CheckOpponentLastThrowChara ( int _teamNo ) { if ( lastThrowChara == null ) return false; return lastThrowChara.TeamNo != _teamNo; }
    public bool CheckMyLastThrowChara ( int _teamNo ) { if ( lastThrowChara == null ) return false; return lastThrowChara.TeamNo == _teamNo; }
    /// <summary>
    /// True only for a character on the last catcher's team whose position state differs from the
    /// catcher's.
    /// </summary>
    public bool CheckPassBall ( CharacterScript _chara ) {
        if ( lastCatchChara == null ) return false;
        return _chara.TeamNo == lastCatchChara.TeamNo && _chara.GetPositionState () != lastCatchChara.GetPositionState ();
    }
    /// <summary>
    /// Draws prevPos in light blue, nowPos in blue and lineOutPos in red, and does nothing before
    /// Init has cached the collider.
    /// </summary>
    private void OnDrawGizmos () {
        if ( !collider ) return ;
        Gizmos.color = ColorPalet.lightblue;
        Gizmos.DrawWireSphere ( prevPos, collider.radius );
        Gizmos.color = ColorPalet.blue;
        Gizmos.DrawWireSphere ( nowPos, collider.radius );
        Gizmos.color = ColorPalet.red;
        Gizmos.DrawWireSphere ( lineOutPos, collider.radius );
    }

    // ---------------------------------------------------------------------- //
    //		                        チュートリアル用                            //
    // ---------------------------------------------------------------------- //
    public void TutorialInit() {
        rigid = GetComponent<Rigidbody>();
        collider = GetComponent<SphereCollider>();
        outlineColor = ColorPalet.yellow;
        transform.position += Vector3.down * 100;
        rigid.isKinematic = true;
        defPos = startPos = nowPos = prevPos = transform.position;
    }
    public void TutorialUpdate() {
    }
}
