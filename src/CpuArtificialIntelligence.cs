/*
 * Turns a difficulty tier and a tactics style into the random delays, speeds and percentage rolls
 * that drive CPU players in a two-team ball game. Init must run first: for each of the two teams
 * it copies one row of strengthParamsList into strengthParams and then adjusts that copy for the
 * chosen tactics. Every getter and check below reads only that per-team copy, indexed by team
 * number. UpdateAutoAction is the per-character entry point. It picks chasing, standing by,
 * passing or attacking, and for pass versus attack it relies on CheckPass.
 */
using UnityEngine;


public class CpuArtificialIntelligence
{
    /// <summary>
    /// A generic pair of bounds. The class does not use it itself.
    /// </summary>
    public struct ValueLimit<T>
    {
        public T min;
        public T max;

        public ValueLimit(T _min, T _max)
        {
            min = _min;
            max = _max;
        }
    }

    #region Random　Seed

    /// <summary>
    /// Holds the two bounds that RandomValue draws between.
    /// </summary>
    public struct RandomSeed<T>
    {
        public T minValue, maxValue;

        /// <summary>
        /// With _mirror set and T being int or float, the first value is a centre and the second a
        /// spread, so (1.0f, 0.25f, true) gives 0.75 to 1.25. Any other T, or _mirror false, stores
        /// the two values unchanged as min and max.
        /// </summary>
        public RandomSeed(T _value1, T _value2, bool _mirror = false)
        {
            if (_mirror)
            {
                if (typeof(T) == typeof(int))
                {
                    minValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) - (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
                    maxValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) + (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
                }
                else if (typeof(T) == typeof(float))
                {
                    minValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) - (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
                    maxValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) + (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
                }
                else
                {
                    minValue = _value1;
                    maxValue = _value2;
                }
            }
            else
            {
                minValue = _value1;
                maxValue = _value2;
            }
        }
    }
    #endregion

    #region Struct Data
    /// <summary>
    /// Catch odds for one team. The Per fields are percentages given to CalcManager.IsPerCheck, and
    /// the Corr fields are factors that CheckCatch and CheckNiceCatch multiply onto them.
    /// </summary>
    public struct CatchData
    {
        public int successPer, ssSuccessPer;
        public float backHitCorr, timeToBallHitCorr;

        public int nicePer, ssNicePer;
        public float ballUpPerCorr, ballHighUpPerCorr;
        public CatchData(
            int _successPer, int _ssSuccessPer, float _backHitCorr, float _timeToBallHitCorr,
            int _nicePer, int _ssNicePer, float _ballUpPerCorr, float _ballHighUpPerCorr)
        {
            successPer = _successPer;
            ssSuccessPer = _ssSuccessPer;
            backHitCorr = _backHitCorr;
            timeToBallHitCorr = _timeToBallHitCorr;

            nicePer = _nicePer;
            ssNicePer = _ssNicePer;
            ballUpPerCorr = _ballUpPerCorr;
            ballHighUpPerCorr = _ballHighUpPerCorr;
        }
        /// <summary>
        /// Copies every field from _data into this struct in place.
        /// </summary>
        public void Copy(CatchData _data)
        {
            successPer = _data.successPer;
            ssSuccessPer = _data.ssSuccessPer;
            backHitCorr = _data.backHitCorr;
            timeToBallHitCorr = _data.timeToBallHitCorr;

            nicePer = _data.nicePer;
            ssNicePer = _data.ssNicePer;
            ballUpPerCorr = _data.ballUpPerCorr;
            ballHighUpPerCorr = _data.ballHighUpPerCorr;
        }
    }

    /// <summary>
    /// Throw tuning: a random delay range, a percentage for an immediate throw, a random attack
    /// power range, and percentages for a super shot and a position change.
    /// </summary>
    public struct ThrowData
    {
        public RandomSeed<float> throwDelay;
        public int immedThrowPer;
        public RandomSeed<float> attackPower;
        public int superShotPer, changePosPer;
        public ThrowData(
            RandomSeed<float> _throwDelay, int _immedThrowPer, RandomSeed<float> _attackPower,
            int _superShotPer, int _changePosPer)
        {
            throwDelay = _throwDelay;
            immedThrowPer = _immedThrowPer;
            attackPower = _attackPower;

            superShotPer = _superShotPer;
            changePosPer = _changePosPer;
        }
        public void Copy(ThrowData _data)
        {
            throwDelay = _data.throwDelay;
            immedThrowPer = _data.immedThrowPer;
            attackPower = _data.attackPower;
            superShotPer = _data.superShotPer;
            changePosPer = _data.changePosPer;
        }
    }

    /// <summary>
    /// Pass odds. CheckPass combines basePer, passNumAddBasePer and passNumCorr, and uses
    /// whenFifthTimePer on its own in one case. missPer feeds GetPassPower.
    /// </summary>
    public struct PassData
    {
        public int basePer;
        public float passNumAddBasePer;
        public float passNumCorr;
        public float whenFifthTimePer;
        public float nearOpponentCorr;
        public int missPer;
        public PassData(
            int _basePer, float _passNumAddBasePer, float _passNumCorr, 
            float _whenFifthTimePer, float _nearOpponentCorr, int _missPer)
        {
            basePer = _basePer;
            passNumAddBasePer = _passNumAddBasePer;
            passNumCorr = _passNumCorr;

            whenFifthTimePer = _whenFifthTimePer;
            nearOpponentCorr = _nearOpponentCorr;

            missPer = _missPer;
        }
        public void Copy(PassData _data)
        {
            basePer = _data.basePer;
            passNumAddBasePer = _data.passNumAddBasePer;
            passNumCorr = _data.passNumCorr;

            whenFifthTimePer = _data.whenFifthTimePer;
            nearOpponentCorr = _data.nearOpponentCorr;

            missPer = _data.missPer;
        }
    }

    /// <summary>
    /// The full set of tuning values for one difficulty row.
    /// </summary>
    public struct StrengthParams
    {
        public RandomSeed<float> ballSearchInterval, jumpBallJumpDelay;
        public float runSpeed;
        public RandomSeed<float> turnOverDelay, recoveryDelay;
        public CatchData catchPerData;
        public ThrowData throwData;
        public PassData passPerData;
        public StrengthParams(
            RandomSeed<float> _ballSearchInterval, RandomSeed<float> _jumpBallJumpDelay,
            float _runSpeed, RandomSeed<float> _turnOverDelay, RandomSeed<float> _recoveryDelay,
            CatchData _catchPerData, ThrowData _throwData, PassData _passPerData)
        {
            ballSearchInterval = _ballSearchInterval;
            jumpBallJumpDelay = _jumpBallJumpDelay;
            runSpeed = _runSpeed;
            turnOverDelay = _turnOverDelay;
            recoveryDelay = _recoveryDelay;
            catchPerData = _catchPerData;
            throwData = _throwData;
            passPerData = _passPerData;
        }
        /// <summary>
        /// Assigns the RandomSeed fields as whole values and copies the nested structs through
        /// their own Copy methods, so afterwards this struct holds the same numbers as _data.
        /// </summary>
        public void Copy(StrengthParams _data)
        {
            ballSearchInterval = _data.ballSearchInterval;
            jumpBallJumpDelay = _data.jumpBallJumpDelay;
            runSpeed = _data.runSpeed;
            turnOverDelay = _data.turnOverDelay;
            recoveryDelay = _data.recoveryDelay;
            catchPerData.Copy(_data.catchPerData);
            throwData.Copy(_data.throwData);
            passPerData.Copy(_data.passPerData);
        }
    }
    #endregion

    #region Variable
    /// <summary>
    /// One row per difficulty tier. Init picks a row by casting the team's AiStrength value to int,
    /// so the enum's numeric values must stay within 0 to 4 and match this order. Moving down the
    /// table, delays shrink and catch and pass odds grow.
    /// </summary>
    StrengthParams[] strengthParamsList = new StrengthParams[]
    {
        new StrengthParams(
            new RandomSeed<float>(0.8f, 1.0f), new RandomSeed<float>(0.4f, 0.45f), 
            0.7f, new RandomSeed<float>(0.4f, 0.5f), new RandomSeed<float>(2.4f, 2.5f),
            new CatchData(
                10, 0, 0.1f, 0.1f,
                0, 0, 0.4f, 0.1f),
            new ThrowData(
                new RandomSeed<float>(0.75f, 1.25f), 0, new RandomSeed<float>(0.5f, 0.6f),
                50, 0),
            new PassData(
                40, -20, 1f,
                20, 0f, 25)
        ),
        new StrengthParams(
            new RandomSeed<float>(0.8f, 1.0f), new RandomSeed<float>(0.3f, 0.45f), 
            0.725f, new RandomSeed<float>(0.3f, 0.4f), new RandomSeed<float>(1.9f, 2.0f),
            new CatchData(
                20, 2, 0.2f, 0.2f,
                10, 0, 0.55f, 0.1f),
            new ThrowData(
                new RandomSeed<float>(0.75f, 1.0f), 0, new RandomSeed<float>(0.6f, 0.7f),
                50, 0),
            new PassData(
                40, -10f, 1f,
                10f, 0f, 20)
        ),
        new StrengthParams(
            new RandomSeed<float>(0.7f, 0.9f), new RandomSeed<float>(0.2f, 0.45f), 
            0.8f, new RandomSeed<float>(0.2f, 0.3f), new RandomSeed<float>(1.4f, 1.5f),
            new CatchData(
                30, 4, 0.3f, 0.3f,
                20, 0, 0.7f, 0.1f),
            new ThrowData(
                new RandomSeed<float>(0.5f, 1.0f), 0, new RandomSeed<float>(0.7f, 0.8f),
                50, 0),
            new PassData(
                50, -12f, 1f,
                10f, 0f, 15)
        ),
        new StrengthParams(
            new RandomSeed<float>(0.5f, 0.7f), new RandomSeed<float>(0.2f, 0.4f), 
            0.85f, new RandomSeed<float>(0.1f, 0.2f), new RandomSeed<float>(0.9f, 1.0f),
            new CatchData(
                40, 7, 0.4f, 0.4f,
                30, 0, 0.85f, 0.1f),
            new ThrowData(
                new RandomSeed<float>(0.2f, 0.75f), 0, new RandomSeed<float>(0.8f, 0.9f),
                50, 0),
            new PassData(
                60, -15f, 1f,
                5f, 0f, 10)
        ),
        new StrengthParams(
            new RandomSeed<float>(0, 0.2f), new RandomSeed<float>(0.1f, 0.3f), 
            1.0f, new RandomSeed<float>(0f, 0.1f), new RandomSeed<float>(0.4f, 0.5f),
            new CatchData(
                70, 10, 0.5f, 0.5f,
                40, 0, 1f, 0.1f),
            new ThrowData(
                new RandomSeed<float>(0.2f, 0.5f), 0, new RandomSeed<float>(0.9f, 1.0f),
                50, 0),
            new PassData(
                70, -18f, 1f,
                0f, 0f, 5)
        )
    };
    /// <summary>
    /// The live per-team parameters, one slot each for team 0 and team 1. Because these are array
    /// elements, Copy and the field edits in Init change the stored structs directly.
    /// </summary>
    StrengthParams[] strengthParams = new StrengthParams[2];

    /// <summary>
    /// Per-team tactics. Init fills this, and its length of 2 sets how many teams Init handles.
    /// </summary>
    GameDataParams.AiTacticsType[] aiTacticsType = new GameDataParams.AiTacticsType[2];
    /// <summary>
    /// These starting values are overwritten by Init for both teams.
    /// </summary>
    GameDataParams.AiStrength[] aiStrength = new GameDataParams.AiStrength[] 
    {GameDataParams.AiStrength.NOOB,GameDataParams.AiStrength.VERY_STRONG};

    #endregion

    #region Value Create Method

    /// <summary>
    /// Unity's float Random.Range can return either bound, so (0.8, 1.0) yields a value anywhere in
    /// that closed range.
    /// </summary>
    public float RandomValue(RandomSeed<float> _seed)
    {
        return Random.Range(_seed.minValue, _seed.maxValue);
    }

    /// <summary>
    /// Unity's int Random.Range excludes the upper bound, so (3, 5) yields only 3 or 4.
    /// </summary>
    public int RandomValue(RandomSeed<int> _seed)
    {
        return Random.Range(_seed.minValue, _seed.maxValue);
    }


    /// <summary>
    /// The seed is a struct passed by value, so this scales and returns a copy and leaves the
    /// caller's seed unchanged. For example, (0.5, 0.6) with _mag 2 becomes (1.0, 1.2).
    /// </summary>
    private RandomSeed<float> RandomValue(RandomSeed<float> _seed, float _mag)
    {
        _seed.minValue *= _mag;
        _seed.maxValue *= _mag;
        return _seed;
    }

    /// <summary>
    /// Like the float version, but each bound is truncated toward zero after scaling, so (3, 5)
    /// with _mag 1.5 becomes (4, 7).
    /// </summary>
    private RandomSeed<int> RandomValue(RandomSeed<int> _seed, float _mag)
    {
        _seed.minValue = (int)(_seed.minValue * _mag);
        _seed.maxValue = (int)(_seed.maxValue * _mag);
        return _seed;
    }

    /// <summary>
    /// Clamps _value into _min to _max. If _min is greater than _max, the result is _max.
    /// </summary>
    private int LimitValue(int _value, int _min, int _max)
    {
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }


    private float LimitValue(float _value, float _min, float _max)
    {
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }
    #endregion

    #region Basic

    /// <summary>
    /// A fresh random draw on each call, within this team's ballSearchInterval range.
    /// </summary>
    public float GetBallSearchInterval(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].ballSearchInterval);
    }

    public float GetJumpBallJumpDelay(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].jumpBallJumpDelay);
    }

    /// <summary>
    /// Fixed per team. Init lowers it for the PRUDENCE and TECHNIC tactics.
    /// </summary>
    public float GetRunSpeed(int _teamNo)
    {
        return strengthParams[_teamNo].runSpeed;
    }

    public float GetTurnOverDelay(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].turnOverDelay);
    }

    public float GetRecoveryDelay(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].recoveryDelay);
    }

    #endregion


    #region Catch

    /// <summary>
    /// Builds a percentage and hands it to CalcManager.IsPerCheck. For example, a VERY_STRONG row
    /// with BALANCE tactics, hit from behind with 0.05 s left, gives 70 × 0.5 × 0.5 = 17.5.
    /// </summary>
    public bool CheckCatch(int _teamNo, bool _superShoot, bool _backAttack, float _ballHitTime)
    {
        float per;
        // Super shots use their own base percentage in place of successPer. The two factors below
        // apply in either case.
        if (_superShoot)
        {
            per = strengthParams[_teamNo].catchPerData.ssSuccessPer;
        }
        else
        {
            per = strengthParams[_teamNo].catchPerData.successPer;
        }

        if (_backAttack)
        {
            per *= strengthParams[_teamNo].catchPerData.backHitCorr;
        }

        // A hit time at or under 0.1 counts as close, and that multiplies in timeToBallHitCorr.
        if (_ballHitTime <= 0.1f)
        {
            per *= strengthParams[_teamNo].catchPerData.timeToBallHitCorr;
        }
        return CalcManager.IsPerCheck(per);
    }

    /// <summary>
    /// Works the same way as CheckCatch but starts from nicePer or ssNicePer. ssNicePer is 0 in
    /// every row, and the factors only multiply, so for super shots the percentage passed on is
    /// always 0.
    /// </summary>
    public bool CheckNiceCatch(int _teamNo, bool _superShoot, bool _backAttack, float _ballHitTime)
    {
        float per;
        if (_superShoot)
        {
            per = strengthParams[_teamNo].catchPerData.ssNicePer;
        }
        else
        {
            per = strengthParams[_teamNo].catchPerData.nicePer;
        }

        if (_backAttack)
        {
            per *= strengthParams[_teamNo].catchPerData.backHitCorr;
        }

        if (_ballHitTime <= 0.1f)
        {
            per *= strengthParams[_teamNo].catchPerData.timeToBallHitCorr;
        }
        return CalcManager.IsPerCheck(per);
    }

    /// <summary>
    /// Returns the stored factor unchanged. Init scales it by tactics, for example 1.0 × 1.25 =
    /// 1.25 under TECHNIC.
    /// </summary>
    public float GetBallUpPerCorr(int _teamNo)
    {
        return strengthParams[_teamNo].catchPerData.ballUpPerCorr;
    }

    /// <summary>
    /// Returns a value rather than running a check, despite its name.
    /// </summary>
    public float CheckBallHighUpPerCorr(int _teamNo)
    {
        return strengthParams[_teamNo].catchPerData.ballHighUpPerCorr;
    }

    #endregion

    #region Throw

    /// <summary>
    /// First rolls immedThrowPer. If that roll succeeds, the delay is a fixed 0.1; otherwise it is
    /// drawn from throwDelay. immedThrowPer is 0 in every row, and Init only multiplies it, so the
    /// roll always receives 0.
    /// </summary>
    public float GetThrowDelay(int _teamNo)
    {
        if (CalcManager.IsPerCheck(strengthParams[_teamNo].throwData.immedThrowPer))
        {
            return 0.1f;
        }
        return RandomValue(strengthParams[_teamNo].throwData.throwDelay);
    }

    /// <summary>
    /// After Init, an OFFENSIVE VERY_STRONG team draws from 1.08 to 1.2 (0.9 and 1.0 each times
    /// 1.2).
    /// </summary>
    public float GetAttackPower(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].throwData.attackPower);
    }

    public bool CheckSuperShot(int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].throwData.superShotPer);
    }

    public bool CheckChangePosPer(int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].throwData.changePosPer);
    }


    #endregion

    #region Pass

    /// <summary>
    /// Tutorial mode never passes, and that check comes before any roll.
    /// </summary>
    public bool CheckPass(int _teamNo, int _nowPassNum, bool _nearOpponent)
    {
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
        {
            return false;
        }

        // When the pass count equals 4, whenFifthTimePer alone decides, and distance to an
        // opponent is ignored.
        if (_nowPassNum == 4)
        {
            return CalcManager.IsPerCheck(strengthParams[_teamNo].passPerData.whenFifthTimePer);
        }
        else
        {
            float per = strengthParams[_teamNo].passPerData.basePer;
            // The percentage changes linearly with passes already made. For example, NOOB with two
            // passes gives 40 + (-20 × 2 × 1) = 0, and VERY_STRONG with two passes gives 70 - 36 =
            // 34.
            per += strengthParams[_teamNo].passPerData.passNumAddBasePer * _nowPassNum * strengthParams[_teamNo].passPerData.passNumCorr;
            if (_nearOpponent)
            {
                // nearOpponentCorr is 0 in every row and no tactic changes it, so near an opponent
                // the percentage becomes 0.
                per *= strengthParams[_teamNo].passPerData.nearOpponentCorr;
            }
            return CalcManager.IsPerCheck(per);
        }
    }

    /// <summary>
    /// The pass power is normally 0.4. A missPer roll scales it to between 0.3 and 0.5, and the
    /// final Min caps it at 0.49.
    /// </summary>
    public float GetPassPower(int _teamNo)
    {
        float power = 0.4f;

        if (CalcManager.IsPerCheck(strengthParams[_teamNo].passPerData.missPer))
        {
            power *= Random.Range(0.75f, 1.25f);
        }
        return Mathf.Min(power, 0.49f);
    }

    #endregion

    #region Method

    /// <summary>
    /// Call this before any getter. Until it runs, strengthParams holds default structs with zeros
    /// and null-free empty values.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < aiTacticsType.Length; i++)
        {
            // Player-controlled teams get fixed BALANCE tactics and VERY_STRONG parameters,
            // whatever the saved CPU settings are.
            if (SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i))
            {
                aiTacticsType[i] = GameDataParams.AiTacticsType.BALANCE;
                aiStrength[i] = GameDataParams.AiStrength.VERY_STRONG;
            }
            else
            {
                // The saved integers are cast straight to the enums. The strength value must fit
                // the 0 to 4 range of strengthParamsList, or the Copy line below fails.
                aiTacticsType[i] = (GameDataParams.AiTacticsType)GameSaveData.GetCpuTacticsType();
                aiStrength[i] = (GameDataParams.AiStrength)GameSaveData.GetCpuStrength();
            }

            Debug.Log("チーム + " + i + " : 強さ = " + aiStrength[i].ToString() + " : タイプ = " + aiTacticsType[i].ToString());

            // Tactics adjustments must come after this copy, because Copy overwrites every field.
            strengthParams[i].Copy(strengthParamsList[(int)aiStrength[i]]);

            switch (aiTacticsType[i])
            {
                case GameDataParams.AiTacticsType.BALANCE:
                    break;

                case GameDataParams.AiTacticsType.OFFENSIVE:
                    // OFFENSIVE makes catching worse and throwing stronger. For example,
                    // VERY_STRONG successPer 70 becomes 56 and nicePer 40 becomes 32, each
                    // truncated to int.
                    strengthParams[i].catchPerData.backHitCorr *= 1.5f;

                    strengthParams[i].catchPerData.ballHighUpPerCorr *= 0.75f;
                    strengthParams[i].catchPerData.ballUpPerCorr *= 0.8f;

                    strengthParams[i].catchPerData.nicePer = (int)(strengthParams[i].catchPerData.nicePer * 0.8f);
                    strengthParams[i].catchPerData.successPer = (int)(strengthParams[i].catchPerData.successPer * 0.8f);

                    strengthParams[i].throwData.attackPower.minValue = strengthParams[i].throwData.attackPower.minValue * 1.2f;
                    // Each bound is capped at 90 after scaling. At the table's values, which are
                    // 1.0 or less, the cap is not reached.
                    strengthParams[i].throwData.attackPower.minValue = Mathf.Min(strengthParams[i].throwData.attackPower.minValue, 90f);
                    strengthParams[i].throwData.attackPower.maxValue = strengthParams[i].throwData.attackPower.maxValue * 1.2f;
                    strengthParams[i].throwData.attackPower.maxValue = Mathf.Min(strengthParams[i].throwData.attackPower.maxValue, 90f);
                    strengthParams[i].throwData.immedThrowPer = (int)(strengthParams[i].throwData.immedThrowPer * 1.5f);
                    strengthParams[i].throwData.immedThrowPer = (int)Mathf.Min((float)strengthParams[i].throwData.immedThrowPer, 90);
                    break;

                case GameDataParams.AiTacticsType.PRUDENCE:
                    // PRUDENCE trades speed and throw power for catching. For example, VERY_STRONG
                    // successPer 70 × 1.2 = 84, which is under the 90 cap, and attackPower 0.9 to
                    // 1.0 becomes 0.72 to 0.8.
                    strengthParams[i].runSpeed -= 0.1f;
                    strengthParams[i].catchPerData.backHitCorr *= 0.85f;

                    strengthParams[i].catchPerData.ballHighUpPerCorr *= 1.2f;
                    strengthParams[i].catchPerData.ballUpPerCorr *= 1.2f;

                    strengthParams[i].catchPerData.nicePer = (int)(strengthParams[i].catchPerData.nicePer * 1.2f);
                    strengthParams[i].catchPerData.nicePer = (int)Mathf.Min((float)strengthParams[i].catchPerData.nicePer, 90);
                    strengthParams[i].catchPerData.successPer = (int)(strengthParams[i].catchPerData.successPer * 1.2f);
                    strengthParams[i].catchPerData.successPer = (int)Mathf.Min((float)strengthParams[i].catchPerData.successPer, 90);

                    strengthParams[i].throwData.attackPower.minValue = strengthParams[i].throwData.attackPower.minValue * 0.8f;
                    strengthParams[i].throwData.attackPower.maxValue = strengthParams[i].throwData.attackPower.maxValue * 0.8f;
                    strengthParams[i].throwData.immedThrowPer = (int)(strengthParams[i].throwData.immedThrowPer * 0.8f);
                    break;

                case GameDataParams.AiTacticsType.TECHNIC:
                    // TECHNIC slows running by 0.2 and favours nice catches. For example,
                    // VERY_STRONG nicePer 40 × 1.5 = 60, with a cap at 90.
                    strengthParams[i].runSpeed -= 0.2f;

                    strengthParams[i].catchPerData.ballHighUpPerCorr *= 1.25f;
                    strengthParams[i].catchPerData.ballUpPerCorr *= 1.25f;

                    strengthParams[i].catchPerData.nicePer = (int)(strengthParams[i].catchPerData.nicePer * 1.5f);
                    strengthParams[i].catchPerData.nicePer = (int)Mathf.Min((float)strengthParams[i].catchPerData.nicePer, 90);
                    strengthParams[i].throwData.immedThrowPer = (int)(strengthParams[i].throwData.immedThrowPer * 0.75f);
                    break;
            }
        }

        Debug.Log("強さ = " + aiStrength + " : 作戦 = " + aiTacticsType);
    }

    /// <summary>
    /// Runs for one character. It does nothing while a special action is under way, and otherwise
    /// branches on whether this character holds a kept ball.
    /// </summary>
    public void UpdateAutoAction(int _teamNo, int _charaNo)
    {
        if (GetChara(_teamNo, _charaNo).IsSpecialAction())
        {
            return;
        }

        if (CAC.BM.CheckBallState(BallManager.BallState.KEEP) && CAC.MCM.CheckHaveBall(GetChara(_teamNo, _charaNo)))
        {
            SettingOffenseAi(_teamNo, _charaNo);
        }
        else
        {
            // Other action states leave the character's current action running.
            if (GetChara(_teamNo, _charaNo).CheckActionState(CharacterScript.ActionState.STANDARD) ||
                GetChara(_teamNo, _charaNo).CheckActionState(CharacterScript.ActionState.CATCH_PREV))
            {
                if (SingletonCustom<MainGameManager>.Instance.CheckInPlayOrEndWait())
                {
                    // Only acts on a free ball that no team holds. A negative CheckHaveBallTeam
                    // result is treated as no team.
                    if (CAC.MCM.CheckHaveBallTeam() < 0 && CAC.BM.CheckBallState(BallManager.BallState.FREE))
                    {
                        // The character that passes CheckPickUpBallNearest runs at the ball,
                        // provided CheckCanRunTowardBall allows it. Any other character is set to
                        // standby.
                        if (CAC.MCM.CheckPickUpBallNearest(GetChara(_teamNo, _charaNo)))
                        {
                            if (CAC.MCM.CheckCanRunTowardBall(_teamNo))
                            {
                                GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiRunTowardBall, true);
                            }
                        }
                        else
                        {
                            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiStandby, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// If the character is already passing or attacking, this returns without rolling, so one
    /// decision lasts until that action changes.
    /// </summary>
    private void SettingOffenseAi(int _teamNo, int _charaNo)
    {
        if (GetChara(_teamNo, _charaNo).CheckAiAction(GetChara(_teamNo, _charaNo).AiPass) || GetChara(_teamNo, _charaNo).CheckAiAction(GetChara(_teamNo, _charaNo).AiAttack))
        {
            return;
        }

        // GetDistanceFromBall is called with the other team's index (1 - _teamNo, which assumes
        // teams 0 and 1) and 0. A result under 5.0 counts as nearOpponent for CheckPass.
        if (CheckPass(_teamNo, CAC.MGM.GetFivePassCount(), CAC.MAI.GetDistanceFromBall(1 - _teamNo, 0) < 5.0f))
        {
            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiPass, true);
        }
        else
        {
            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiAttack, true);
        }
    }
    #endregion

    #region SigletonAccess

    /// <summary>
    /// Each read goes through the singletons again, so nothing is cached here.
    /// </summary>
    public BallScript Ball
    {
        get
        {
            return SingletonCustom<BallManager>.Instance.GetBall();
        }
    }

    public MainCharacterManager.CharacterList[] CharaList
    {
        get
        {
            return SingletonCustom<MainCharacterManager>.Instance.CharaList;
        }
    }

    /// <summary>
    /// Both indices go straight into arrays with no range check.
    /// </summary>
    public CharacterScript GetChara(int _teamNo, int _charaNo)
    {
        return SingletonCustom<MainCharacterManager>.Instance.CharaList[_teamNo].charas[_charaNo];
    }
    #endregion
}
