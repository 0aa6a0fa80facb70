/*
 * Counts down a restart time limit for one team and draws it as a bar that follows the ball holder
 * on screen. TimeStart sets the type, team and duration and shows the bar. Update then scales the
 * bar to remaining/total every frame, and at zero clamps it and marks it finished. IsFinish is
 * true only for the team it was started for, and only until Finish clears isEffective. Start sets
 * the per-mode offsets that UpdateGaugePos scales by kick type.
 */
using UnityEngine;

/// <summary>
/// 制限時間ゲージクラス
/// </summary>
public class TimeLimitGauge : MonoBehaviour
{
    public enum TIME_LIMIT_TYPE
    {
        KICK_OFF,
        PUNT_KICK,
        GOAL_KICK,
        THROW_IN,
        CORNER_KICK,
    }

    private TIME_LIMIT_TYPE timeLimitType;
    [SerializeField, Header("ゲージ")]
    private tk2dSlicedController gauge;
    private bool isEffective;
    private bool isFinish;
    private float timeLimit;
    private float timeLimitNow;
    [SerializeField, Header("オブジェクト")]
    private GameObject obj;
    private Vector3 charaPos;
    private int teamNo;
    private float[] showPosOffset = new float[2];

    public bool IsFinish(int _teamNo)
    {
        return isFinish && isEffective && teamNo == _teamNo;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            for(int i = 0;i < showPosOffset.Length;i++)
            {
                // Multi mode uses 80 for both teams; other modes use 60.
                showPosOffset[i] = 80.0f;
            }
        }
        else
        {
            showPosOffset[0] = 60.0f;
            showPosOffset[1] = 60.0f;
        }

    }

    /// <summary>
    /// 制限時間計測開始
    /// </summary>
    /// <param name="_timeLimitType">制限時間タイプ</param>
    /// <param name="_teamNo">チーム番号</param>
    /// <param name="_time">制限時間(秒)</param>
    public void TimeStart(TIME_LIMIT_TYPE _timeLimitType,int _teamNo, float _time)
    {
        timeLimitType = _timeLimitType;
        teamNo = _teamNo;
        obj.SetActive(true);
        // Total and remaining both start at _time, so the bar starts full (ratio 1).
        timeLimit = timeLimitNow = _time;
        isFinish = false;
        isEffective = true;
    }

    /// <summary>
    /// 制限時間終了
    /// </summary>
    public void Finish()
    {
        isEffective = false;
        obj.SetActive(false);
    }

    /// <summary>
    /// 各フレーム更新
    /// </summary>
    private void Update()
    {
        if (isEffective)
        {
            UpdateGaugePos();
            // E.g. a 5 s limit after 2 s gives ScaleX = 3/5 = 0.6; clamping at 0 keeps the scale
            // from going negative.
            timeLimitNow -= Time.deltaTime;
            if (timeLimitNow < 0)
            {
                timeLimitNow = 0;
                isFinish = true;
            }
            gauge.ScaleX = timeLimitNow / timeLimit;
        }
    }

    /// <summary>
    /// ゲージの位置更新
    /// </summary>
    private void UpdateGaugePos()
    {
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            // Outside multi mode the bar is hidden while a team-1 character holds the ball, but
            // its position is still updated below; only TimeStart shows it again.
            if (SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara() != null && SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 1)
            {
                obj.SetActive(false);
            }
        }
        // With no holder the bar is hidden and left where it was.
        if (SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara() == null)
        {
            obj.SetActive(false);
            return;
        }
        // Offset by type: kick-off 1×, throw-in and goal kick 1.5×, punt 2.5×, corner 2× with the
        // sign reversed. Team 0 uses +showPosOffset[0] and other teams −showPosOffset[1]; e.g. a
        // single-mode team-0 throw-in sits 60·1.5 = 90 above.
        switch (timeLimitType)
        {
            case TIME_LIMIT_TYPE.KICK_OFF:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(), SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 0 ? showPosOffset[0] : -showPosOffset[1]);
                break;
            case TIME_LIMIT_TYPE.THROW_IN:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(), SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 0 ? showPosOffset[0] * 1.5f : -showPosOffset[1] * 1.5f);
                break;
            case TIME_LIMIT_TYPE.GOAL_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(), SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 0 ? showPosOffset[0] * 1.5f : -showPosOffset[1] * 1.5f);
                break;
            case TIME_LIMIT_TYPE.CORNER_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(), SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 0 ? -showPosOffset[0] * 2.0f : showPosOffset[1] * 2.0f);
                break;
            case TIME_LIMIT_TYPE.PUNT_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(), SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == 0 ? showPosOffset[0] * 2.5f : -showPosOffset[1] * 2.5f);
                break;
        }
    }

    /// <summary>
    /// ゲージの位置を設定する
    /// </summary>
    /// <param name="_charaPos">ボールを持っているキャラの位置</param>
    /// <param name="_offset">キャラ位置に変更する場合のオフセット</param>
    private void SetGaugePos(Vector3 _charaPos, float _offset)
    {
        // The holder is projected to the screen through the 3D field camera, then back into world
        // space through the main camera, so the bar lands over the character; z is kept as it is.
        var screenPos = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(_charaPos);
        Vector3 worldPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(screenPos);

        base.transform.SetPosition(worldPos.x, worldPos.y + _offset, base.transform.position.z);
        charaPos = _charaPos;
    }
}
