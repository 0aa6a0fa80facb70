/*
 * Keeps the one ball's play state and turns throw requests from characters into impulses on the
 * ball's rigidbody. Each frame, UpdateMethod advances the ball, predicts where a loose and unheld
 * ball will land, grows the current state's timer and counts down the steal and trap cooldowns.
 * Throw, SuperThrow and ThrowIn first parent the ball to the thrower to place it, then move it
 * back under the field anchor and turn physics on before shaping the velocity. Catch, Release and
 * TempRelease pass the ball to and from characters, and the state changes through SetBallState.
 * CheckPickUpBall reads the last thrower, the last hitter and the bound flag stored on the ball to
 * decide who may take it.
 */
using UnityEngine;

public class BallManager : SingletonCustom<BallManager>
{
    /// <summary>
    /// MAX is a count, not a real state: it sizes ballStateTime, and GetStateTime and
    /// ResetStateTime treat it as "the current state".
    /// </summary>
    public enum BallState
    {
        FREE,
        KEEP,
        THROW_IN,
        GOAL,
        JUMP_BALL,

        MAX,
    }
    /// <summary>
    /// Changed only through SetBallState, which also resets that state's timer and sets the ball's
    /// IsAir flag.
    /// </summary>
    private BallState ballState = BallState.FREE;

    [SerializeField, Header("ボール")]
    private BallScript ball = null;

    /// <summary>
    /// Scratch vector that every GetBallPos call overwrites. Callers get a copy because Vector3 is
    /// a struct.
    /// </summary>
    private Vector3 ballPosOffset = default;

    /// <summary>
    /// Throw lobs at or below this power and drives harder above it. CheckPrevThrowPass uses a
    /// strict "&lt;", so a throw at exactly 0.5 is lobbed but does not count as a pass.
    /// </summary>
    public const float PASS_POWER_BORDER = 0.5f;
    /// <summary> パスボールが上空に行く最低値 </summary>
    private const float PASS_VERTEX_MIN_HEIGHT = 0.18f;
    /// <summary> パスボールの重力のの補正値 </summary>
    private const float PASS_ADD_GRAVITY_CORR = 1.1f;
    /// <summary> プレイヤーの距離が何メートルあるとどのくらいパスを弱めるか </summary>
    private const float PASS_PER_DISTANCE = 12f;
    /// <summary> パスの力の補正値 </summary>
    private const float PASS_POWER_CORR = 1.08f;
    /// <summary> ボールが上に行き過ぎた時に下に移動させる値 </summary>
    private const float SUPER_JUMP_DOWN_HEIGHT = 0.5f;
    /// <summary> ボールが上に行き過ぎたとする高さ </summary>
    private const float SUPER_JUMP_CHECK_HEIGHT = 1f;

    /// <summary>
    /// The throw speed is passSpeed + shootSpeed * power², so power 0 gives 1.75, 0.5 gives 1.85
    /// and 1 gives 2.15, before the kick correction.
    /// </summary>
    private float passSpeed = 1.75f;
    private float shootSpeed = 0.4f;
    private float superShotSpeed = 1.8f;
    /// <summary>
    /// UpdateMethod counts both cooldowns down without a floor, so they go negative. The Check
    /// methods report ready once the value is at or below 0.
    /// </summary>
    private float stealInterval = default;
    private float STEAL_INTERVAL = .5f;
    private float trapInterval = default;
    private float TRAP_INTERVAL = .2f;

    /// <summary>
    /// The raw power given to the last Throw or SuperThrow, stored before the branches rescale it.
    /// ThrowIn does not update it.
    /// </summary>
    private float prevThrowPower;
    private Vector3 prevThrowBallVec;
    /// <summary>
    /// Reset to 0 by both public Throw overloads and by SuperThrow, but not by ThrowIn. It grows
    /// every frame in UpdateMethod.
    /// </summary>
    private float throwedTime = default;
    /// <summary> 着地位置 </summary>
    private Vector3 throwFallPos = default;
    private bool isGoalLineThrowIn = default;

    /// <summary>
    /// One elapsed-time slot for each real state, indexed by the enum value. Only the current
    /// state's slot grows.
    /// </summary>
    private float[] ballStateTime = new float[(int)BallState.MAX];

    public bool IsGoalLineThrowIn
    {
        get => isGoalLineThrowIn;
        set => isGoalLineThrowIn = value;
    }

    //==============================================
    //setter
    //==============================================
    public void Init()
    {
        ball.Init();
    }

    public void UpdateMethod()
    {
        // The ball updates first, so the fall prediction below uses this frame's velocity.
        ball.UpdateMethod();

        // The prediction runs only while the ball is neither bound nor held. Otherwise
        // throwFallPos keeps its last value. The target height is the ground (the centre circle y)
        // plus the ball radius, which is where the ball rests.
        if (!ball.IsBound && CAC.MCM.GetHaveBallChara() == null)
        {
            this.throwFallPos = CalcManager.GetVelocityFallPositionY(ball.GetRigid().velocity, this.GetBallPos(false), CAC.FM.GetAnchors().CenterCircle.position.y + this.GetBallSize(), this.ball.GetBallGravity(true));
        }

        // Only the active state's timer grows. SetBallState zeroes the new state's slot when the
        // state changes.
        ballStateTime[(int)ballState] += Time.deltaTime;
        throwedTime += Time.deltaTime;
        stealInterval -= Time.deltaTime;
        trapInterval -= Time.deltaTime;
    }

    //==============================================
    //行動制御
    //==============================================
    /// <summary>
    /// ボールを保持する
    /// </summary>
    /// <param name="_chara">保持するキャラクター</param>
    public void Catch(CharacterScript _chara)
    {
        // Only hands the ball to the character. ballState is not changed here.
        ball.Catch(_chara);
    }

    /// <summary>
    /// ボールの保持を解除する
    /// </summary>
    public void Release(CharacterScript _releaseChara = null)
    {
        // Moving the ball back under the field anchor stops it following the holder. Turning off
        // isKinematic lets the rigidbody fall and roll, and IsBound is cleared. The UI time limit
        // also ends.
        ball.transform.parent = SingletonCustom<FieldManager>.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;
        ball.IsBound = false;
        SingletonCustom<GameUiManager>.Instance.TimeLimitFinish();
        // With a releasing character, the holder goes through the character manager's release
        // path; without one, the holder is simply reset. Both paths end in FREE.
        if (_releaseChara != null)
        {
            SingletonCustom<MainCharacterManager>.Instance.HaveBallCharaBallRelease();
        }
        else
        {
            SingletonCustom<MainCharacterManager>.Instance.ResetHaveBallChara();
        }
        SetBallState(BallState.FREE);
    }

    /// <summary>
    /// ボールの保持を一度だけ外す、物理演算有効 キック後や、バウンド後に使用
    /// </summary>
    public void TempRelease()
    {
        // Unlike Release, this leaves IsBound, the recorded holder and the UI timer alone. It only
        // frees the physics and the state.
        ball.transform.parent = SingletonCustom<FieldManager>.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;

        SetBallState(BallState.FREE);
    }

    /// <summary>
    /// ボールを投げる 物理演算
    /// </summary>
    /// <param name="_kickDir">パス方向</param>
    /// <param name="_power">パス力</param>
    private void Throw(Vector3 _kickDir, float _power, float _kickPowerCorr, bool _straightPass = false,
        int _offenseParam = 3)
    {
        //キック方向と力から実際にどのくらいの速度でパスするか設定
        prevThrowPower = _power;

        // Base launch vector. For example, power 1 with correction 1 gives a speed of 1.75 + 0.4 =
        // 2.15 along the kick direction.
        Vector3 _ballVec = _kickDir * (passSpeed + (shootSpeed * Mathf.Pow(_power, 2f))) * _kickPowerCorr;

        // Yaw is taken out here so the X-axis pitch below tilts the throw up or down in a fixed
        // frame. It is put back before the impulse.
        float _baseRot = CalcManager.Rot(_ballVec, CalcManager.AXIS.Y, true);
        //パス方向から水平方向角度を補正
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, -_baseRot, CalcManager.AXIS.Y);

        //弱いパスは山なりにする
        if (_power <= PASS_POWER_BORDER)
        {
            // Lob powers 0 to 0.5 are stretched to 0 to 1 for the angle formulas.
            _power *= 2f;
            if (_straightPass)
            {
                float _mag = GameSaveData.GetSelectBallSpeedMag((int)GameSaveData.GetSelectMainGameMode());

                // Straight-pass pitch. Raw power 0.25 becomes 0.5, giving -(18 - 2) = -16°.
                // Offense 5 adds +1 to make -15°, and the result is divided by the speed factor,
                // so a faster setting flattens the angle and then scales the vector.
                float _angle = -(18f - (_power * 4f));
                _angle += (_offenseParam - 3) * 0.5f;
                _angle /= _mag;

                _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _angle, CalcManager.AXIS.X);

                _ballVec *= _mag;
            }
            else
            {
                //方向をセンタリング角度に自動補正
                float _angle = -(25f - (_power * 10f));

                _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _angle, CalcManager.AXIS.X);

                //パスの速さを落とさないように補正
                _ballVec *= PASS_POWER_CORR;
                //オフェンスパラメーターに合わせたパス速度補正
                _ballVec *= 1f - ((_offenseParam - 3) * 0.02f);
                //山なりの高さを調べ必要に応じて重力を加える（高さは地面の球体スケールを目安に）
                float _topHeight = CalcManager.GetVelocityTopPos(_ballVec.y, 0, -9.80665f, true);
                // A lob whose peak, worked out with standard gravity, stays under 0.18 gets twice
                // the shortfall added to its upward speed. The ball's pass gravity is set to that
                // addition × 1.1. A peak of 0.1 gives +0.16 up and a gravity of 0.176.
                if (_topHeight < PASS_VERTEX_MIN_HEIGHT)
                {
                    float _add = (PASS_VERTEX_MIN_HEIGHT - _topHeight) * 2f;
                    _ballVec.y += _add;
                    _add *= PASS_ADD_GRAVITY_CORR;
                    ball.SetPassGravity(_add);
                }
            }
        }
        //通常
        else
        {
            // Powers 0.5 to 1 map to 0 to 1, so the pitch goes from -18° at 0.5 to -14° at 1,
            // before the offense and speed-factor terms.
            _power = (_power - PASS_POWER_BORDER) * 2f;

            float _mag = GameSaveData.GetSelectBallSpeedMag((int)GameSaveData.GetSelectMainGameMode());

            float _angle = -(18f - (_power * 4f));
            _angle += (_offenseParam - 3) * 0.5f;
            _angle /= _mag;

            _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _angle, CalcManager.AXIS.X);

            _ballVec *= _mag;
        }

        //補正前の水平方向角度に戻す
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _baseRot, CalcManager.AXIS.Y);

        // Cleared before the impulse so that CheckPickUpBall treats the ball as in flight.
        ball.IsBound = false;
        ball.GetRigid().AddForce(_ballVec, ForceMode.Impulse);

        // With ForceMode.Impulse the velocity change is the impulse divided by mass, so this
        // stores the launch velocity the throw added.
        prevThrowBallVec = _ballVec / ball.GetRigid().mass;
    }

    public void SuperThrow(Vector3 _kickDir, float _power, float _kickPowerCorr,
        int _offenseParam = 3)
    {
        //キック方向と力から実際にどのくらいの速度でパスするか設定
        prevThrowPower = _power;

        // Same base vector as Throw, times superShotSpeed (1.8).
        Vector3 _ballVec = _kickDir * (passSpeed + (shootSpeed * Mathf.Pow(_power, 2f))) * _kickPowerCorr * superShotSpeed;

        float _baseRot = CalcManager.Rot(_ballVec, CalcManager.AXIS.Y, true);
        //パス方向から水平方向角度を補正
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, -_baseRot, CalcManager.AXIS.Y);
        // The normal mapping is always used here. Power below 0.5 gives a negative value and a
        // steeper angle: power 0.25 becomes -0.5, giving -(8 + 2) = -10°. Power 1 gives -4°.
        _power = (_power - PASS_POWER_BORDER) * 2f;

        float _mag = GameSaveData.GetSelectBallSpeedMag((int)GameSaveData.GetSelectMainGameMode());
        float _angle = -(8f - (_power * 4f));
        _angle += (_offenseParam - 3) * 0.5f;
        _angle /= _mag;

        //パス方向から垂直方向角度を補正
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _angle, CalcManager.AXIS.X);

        _ballVec *= _mag;

        //補正前の水平方向角度に戻す
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _baseRot, CalcManager.AXIS.Y);

        ball.IsBound = false;
        ball.GetRigid().AddForce(_ballVec, ForceMode.Impulse);

        //ボールの高さを調べ、上に行き過ぎていたら高さをずらす
        float _ballHeight = this.GetBallPos(false).y - CAC.FM.GetAnchors().CenterCircle.position.y - this.GetBallSize();
        // The height is measured from ball centre to ground minus the radius. Above 1, the ball is
        // moved 0.5 lower after the impulse is applied, which leaves its velocity unchanged.
        if (_ballHeight > SUPER_JUMP_CHECK_HEIGHT)
        {
            ball.transform.position += Vector3.down * SUPER_JUMP_DOWN_HEIGHT;
        }

        prevThrowBallVec = _ballVec / ball.GetRigid().mass;

        ball.SetSuperEffect();
    }


    /// <summary>
    /// パス
    /// </summary>
    /// <param name="_power">強さ (0.0f ~ 1.0f の範囲, キャンセルなら 0未満)</param>
    /// <param name="_throwChara">パス,シュートをしたキャラ</param>
    /// <param name="_passAlly">パスを交換した味方</param>
    public void Throw(float _power, CharacterScript _throwChara, CharacterScript _passAlly)
    {
        //持ち主の方向に合わせる
        ball.transform.parent = _throwChara.transform;
        // The ball is placed while it is still a child of the thrower, so its throw position
        // follows the thrower's facing. It is then moved back under the field anchor.
        ball.SettingThrowPosition();
        ball.transform.parent = SingletonCustom<FieldManager>.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;
        Vector3 _dir = _throwChara.transform.forward;
        throwedTime = 0f;

        //パス相手がいる場合は相手の移動先に向ける
        if (_passAlly != null)
        {
            // Leads the receiver by twice its move speed along its facing. This applies to any
            // receiver, whether teammate or opponent.
            _dir = (_passAlly.GetPos(false) + _passAlly.transform.forward * (_passAlly.GetMoveVec().magnitude * 2f) - _throwChara.GetPos(false)).normalized;
        }

        //オフェンスパラメーター
        int _offenseParam = 3;
        // In GACHA and MINI_GAME the offense stays at 3, which zeroes every offense term in the
        // throw formulas.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA)
            && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME))
        {
            _offenseParam = _throwChara.GetCharaParam().offense;
        }

        //味方へのパス
        if (_passAlly != null && _throwChara.TeamNo == _passAlly.TeamNo)
        {
            // If either character is on its outfield side, the pass is straight with no distance
            // scaling.
            if (CAC.FM.CheckInOutfieldSide(_throwChara.TeamNo, _throwChara.GetPos(false), 0f)
                || CAC.FM.CheckInOutfieldSide(_passAlly.TeamNo, _passAlly.GetPos(false), 0f))
            {
                Throw(_dir, _power, _throwChara.GetKickPowerCorr(), true, _offenseParam);
            }
            else
            {
                float _kickPowerCorr = _throwChara.GetKickPowerCorr();

                Vector3 _passAllyPos = _passAlly.GetPos(false);
                //アウトフィールドの味方は一番近くの自インフィールドにパスを送る
                if (_passAlly.IsOutfield)
                {
                    // An outfield receiver is measured against its own team's infield z (team 0
                    // uses backInfield, any other team frontInfield). This changes only the power
                    // scaling, not the aim.
                    _passAllyPos.z = _passAlly.TeamNo == 0 ? CAC.FM.GetFieldData().backInfield.position.z : CAC.FM.GetFieldData().frontInfield.position.z;
                }

                //少ない距離でのパスは弱くする
                Vector3 _passVec = _throwChara.GetPos(false) - _passAllyPos;
                _passVec.y = 0;
                float _passDis = _passVec.magnitude;
                // Short passes are weakened in proportion to distance: at 6 m the kick correction
                // is halved, and at 12 m or more it is unchanged.
                if (_passDis < PASS_PER_DISTANCE)
                {
                    _kickPowerCorr *= _passDis / PASS_PER_DISTANCE;
                }

                Throw(_dir, _power, _kickPowerCorr, false, _offenseParam);
            }
        }
        else
        {
            // Passes to opponents, and throws with no receiver, follow the power rule with no
            // straight option.
            Throw(_dir, _power, _throwChara.GetKickPowerCorr(), false, _offenseParam);
        }

        // Raw power from 0.5 to 0.75 inclusive tints the after-effect yellow.
        if (_power >= PASS_POWER_BORDER && _power <= PASS_POWER_BORDER + 0.25f)
        {
            ball.SetAfterEffectColor(ColorPalet.yellow);
        }

        //最後にボールを投げたキャラチェックで使用
        ball.SetLastThrowChara(_throwChara);
    }

    /// <summary>
    /// Same setup and aim as Throw, including the offense rule, but always calls SuperThrow
    /// whatever the receiver's team.
    /// </summary>
    public void SuperThrow(float _power, CharacterScript _throwChara, CharacterScript _passAlly)
    {
        //持ち主の方向に合わせる
        ball.transform.parent = _throwChara.transform;
        ball.SettingThrowPosition();
        ball.transform.parent = SingletonCustom<FieldManager>.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;
        Vector3 _dir = _throwChara.transform.forward;
        throwedTime = 0f;

        //パス相手がいる場合は相手の移動先に向ける
        if (_passAlly != null)
        {
            _dir = (_passAlly.GetPos(false) + _passAlly.transform.forward * (_passAlly.GetMoveVec().magnitude * 2f) - _throwChara.GetPos(false)).normalized;
        }

        //オフェンスパラメーター
        int _offenseParam = 3;
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA)
            && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME))
        {
            _offenseParam = _throwChara.GetCharaParam().offense;
        }

        SuperThrow(_dir, _power, _throwChara.GetKickPowerCorr(), _offenseParam);

        if (_power >= PASS_POWER_BORDER && _power <= PASS_POWER_BORDER + 0.25f)
        {
            ball.SetAfterEffectColor(ColorPalet.yellow);
        }

        //最後にボールを投げたキャラチェックで使用
        ball.SetLastThrowChara(_throwChara);
    }

    /// <summary>
    /// ボールをスローイン
    /// </summary>
    /// <param name="_power">強さ (0.0f ~ 1.0f の範囲, キャンセルなら 0未満)</param>
    /// <param name="_throwInChara">スローインをしたキャラ</param>
    /// <param name="_passAlly">パスを交換した味方</param>
    public void ThrowIn(float _power, CharacterScript _throwInChara, CharacterScript _passAlly)
    {
        //持ち主の方向に合わせる
        ball.transform.parent = _throwInChara.transform;
        ball.SettingThrowPosition();
        ball.transform.parent = SingletonCustom<FieldManager>.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;
        // Unlike Throw, this does not reset throwedTime, clear IsBound or record prevThrowPower
        // and prevThrowBallVec.
        Vector3 _dir = _throwInChara.transform.forward;

        // The throw is aimed at the receiver only at pass strength. Stronger throw-ins keep the
        // thrower's facing.
        if (_passAlly != null && _power <= PASS_POWER_BORDER)
        {
            _dir = (_passAlly.GetPos(false) + _passAlly.transform.forward * (_passAlly.GetMoveVec().magnitude * 2f) - _throwInChara.GetPos(false)).normalized;
        }

        //キック方向と力から実際にどのくらいの速度でパスするか設定
        Vector3 _ballVec = _dir * (passSpeed + (shootSpeed * Mathf.Pow(_power, 2f))) * _throwInChara.GetKickPowerCorr();

        float _baseRot = CalcManager.Rot(_ballVec, CalcManager.AXIS.Y, true);
        //パス方向から水平方向角度を補正
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, -_baseRot, CalcManager.AXIS.Y);
        //パス方向から垂直方向角度を補正
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, -(_power * 35f), CalcManager.AXIS.X);
        //補正前の水平方向角度に戻す
        _ballVec = _ballVec.PosRotation2D(CalcManager.mVector3Zero, _baseRot, CalcManager.AXIS.Y);

        ball.GetRigid().AddForce(_ballVec, ForceMode.Impulse);

        //最後にボールを投げたキャラチェックで使用
        ball.SetLastThrowChara(_throwInChara);
    }

    //==============================================
    //情報制御
    //==============================================
    /// <summary>
    /// ボールの状態を設定
    /// </summary>
    /// <param name="_state">ボールの状態</param>
    public void SetBallState(BallState _state)
    {
        // IsAir is true only for FREE. The new state's timer is zeroed even if the state does not
        // change.
        ball.IsAir = _state == BallState.FREE;
        ballStateTime[(int)_state] = 0f;
        ballState = _state;
    }

    public void SettingStealInterval(float _time = -1)
    {
        // A negative value selects the default of 0.5. A time of 0 is kept, so the cooldown is
        // ready on the next check.
        if (_time < 0)
        {
            _time = STEAL_INTERVAL;
        }
        stealInterval = _time;
    }

    /// <summary>
    /// Same rule as the steal interval, with a default of 0.2.
    /// </summary>
    public void SettingTrapInterval(float _time = -1)
    {
        if (_time < 0)
        {
            _time = TRAP_INTERVAL;
        }
        trapInterval = _time;
    }

    //==============================================
    //getter
    //==============================================
    public BallScript GetBall()
    {
        return ball;
    }

    public float GetBallSpeed(bool _rigid = false)
    {
        if (_rigid)
        {
            // The rigidbody speed is scaled by 0.075. Otherwise the ball's own move vector is
            // measured.
            return ball.GetRigid().velocity.magnitude * 0.075f;
        }
        return ball.GetMoveVec(false).magnitude;
    }

    public Vector3 GetPrevThrowBallVec() => prevThrowBallVec;
    public float GetThrowedTime() => throwedTime;

    /// <summary>
    /// The defaults return the world position with y snapped to the ground height. _local switches
    /// to local coordinates, where y snaps to 0, and _haveCheck uses the holder's (parent's)
    /// position while the state is KEEP.
    /// </summary>
    public Vector3 GetBallPos(bool _offset = true, bool _local = false, bool _haveCheck = false)
    {
        if (_local)
        {
            ballPosOffset = ball.transform.localPosition;
            if (_haveCheck && CheckBallState(BallState.KEEP))
            {
                ballPosOffset = ball.transform.parent.localPosition;
            }
        }
        else
        {
            ballPosOffset = ball.transform.position;
            if (_haveCheck && CheckBallState(BallState.KEEP))
            {
                ballPosOffset = ball.transform.parent.position;
            }
        }
        if (_offset)
        {
            if (_local)
            {
                ballPosOffset.y = 0f;
            }
            else
            {
                ballPosOffset.y = SingletonCustom<FieldManager>.Instance.GetAnchors().CenterCircle.position.y;
            }
        }
        return ballPosOffset;
    }

    public float GetBallDistance(Vector3 _pos)
    {
        // Uses the ground-flattened position, so this is a horizontal distance to _pos whenever
        // _pos has the same ground y.
        return CalcManager.Length(this.GetBallPos(), _pos);
    }

    public float GetBallSize()
    {
        return ball.GetCollider().radius;
    }

    public BallState GetBallState() => ballState;
    public Vector3 GetBallThrowFallPos() => throwFallPos;

    public float GetStateTime(BallState _state = BallState.MAX)
    {
        // MAX means "the current state".
        if (_state == BallState.MAX)
        {
            _state = ballState;
        }
        return ballStateTime[(int)_state];
    }

    public void ResetStateTime(BallState _state = BallState.MAX)
    {
        if (_state == BallState.MAX)
        {
            _state = ballState;
        }
        ballStateTime[(int)_state] = 0f;
    }

    public void ResetLastBallData()
    {
        // With no last thrower recorded, CheckPickUpBall lets any eligible character pick the ball
        // up.
        ball.SetLastCatchChara(null);
        ball.SetLastHitChara(null);
        ball.SetLastThrowChara(null);
    }

    //==============================================
    //bool
    //==============================================
    public bool CheckBallState(BallState _state)
    {
        return this.ballState == _state;
    }

    /// <summary>
    /// True only while the ball is loose or held. THROW_IN, GOAL and JUMP_BALL return false.
    /// </summary>
    public bool CheckMoveBall() => this.ballState == BallState.FREE || this.ballState == BallState.KEEP;
    public bool CheckStealInterval() => this.stealInterval <= 0;
    public bool CheckTrapInterval() => this.trapInterval <= 0;
    public bool CheckPrevThrowPass() => this.prevThrowPower < PASS_POWER_BORDER;

    /// <summary> ボールを拾うことが出来るか </summary>
    public bool CheckPickUpBall(CharacterScript _chara)
    {
        // プレイヤーがフリーズしてるときは取れない
        if (_chara == null || _chara.CheckActionState(CharacterScript.ActionState.FREEZE) || _chara.IsCanTarget == false)
            return false;

        // A forced drop blocks every pickup, even when no one has thrown.
        if (this.ball.IsForceDrop)
            return false;

        //誰も投げていないときは確実に拾える
        CharacterScript _lastThrowChara = this.ball.GetLastThrowChara();
        if (_lastThrowChara == null)
        {
            return true;
        }

        var _charaState = _chara.GetPositionState();
        int _charaTeam = _chara.TeamNo;
        var _lastThrowState = _lastThrowChara.GetPositionState();
        // After an opponent's throw, the ball can be taken only once it is bound. After a
        // teammate's throw, a character may take it if it holds a different position state, is the
        // thrower, or the last hitter was on another team.
        int _lastThrowTeam = _lastThrowChara.TeamNo;

        //相手チームが投げたボールはバウンド後なら拾える
        if (_charaTeam != _lastThrowTeam)
            return ball.IsBound;

        /* 同じチームが投げた時->いずれかの条件を満たすと拾える */
        return _charaState != _lastThrowState || // 違うポジション;
                _chara.CharaNo == _lastThrowChara.CharaNo || // 投げた本人;
                (ball.GetLastHitChara() != null && ball.GetLastHitChara().TeamNo != _lastThrowTeam); // 直前に触ったキャラが同じチームでない;
    }

    //==============================================
    //チュートリアル部
    //==============================================
    public void TutorialInit()
    {
        ball.TutorialInit();
    }

    public void TutorialUpdate()
    {
        // The tutorial runs the same per-frame update.
        UpdateMethod();
    }
}
