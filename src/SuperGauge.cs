/*
 * Shows a member's super-shot charge as a cutoff mesh and toggles super-shot use once it is full.
 * gaugeValue runs from 0 to gaugeMaxVal and maps to a material _Cutoff that runs from 1 (empty)
 * down to gaugeMaxCut (full), which Update eases toward each frame. When the cutoff reaches
 * gaugeMaxCut the gauge takes its max look, and from then on Update only pulses the MAX mark until
 * ResetGauge. Init must run first, since it builds the particle module array the other methods
 * index.
 */
using UnityEngine;

public class SuperGauge : MonoBehaviour
{
    [SerializeField, Header("メンバー番号")]
    private int memberNo;
    [SerializeField, Header("メイン色")]
    private Color[] mainColor;
    [SerializeField, Header("サブ色")]
    private Color[] subColor;
    [SerializeField, Header("最大チャージエフェクトメイン色")]
    private Color[] maxEffectMainColor;
    [SerializeField, Header("サブ色")]
    private Color[] maxEffectSubColor;
    [SerializeField, Header("ゲージ")]
    private MeshRenderer gauge;
    [SerializeField, Header("ゲージ")]
    private float gaugeValue;
    [SerializeField, Header("MAX表記")]
    private tk2dSprite maxMark;
    [SerializeField, Header("画像CutOff上のゲージ最大値割合")]
    private float gaugeMaxCut = 0.25f;
    [SerializeField, Header("数値上のゲージ最大値")]
    private float gaugeMaxVal = 0.9f;
    [SerializeField, Header("ゲージ変動速度")]
    private float fluctuationSpeed = 10.0f;
    [SerializeField, Header("ゲージ色")]
    private Color[] gaugeColor;
    private float maxMarkExpandTime;
    [SerializeField, Header("ゲージ最大エフェクト")]
    private ParticleSystem gaugeMaxEffect;
    [SerializeField, Header("最大ゲージエフェクト")]
    private ParticleSystem[] maxGaugeEffect;
    [SerializeField, Header("スーパーショット使用エフェクト")]
    private ParticleSystem useSuperShotEffect;

    private ParticleSystem.MainModule[] maxGaugeEffectControl;
    private bool isUseSuperShot;

    public bool IsUseSuperShot
    {
        get
        {
            return isUseSuperShot;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // In multi mode member 1's gauge is moved and turned 180 degrees; in other modes it gets a
        // different position and no rotation.
        if (memberNo == 1)
        {
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                this.transform.localPosition = new Vector3(-225.5f, 224.2f, 0.0f);
                this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
            }
            else
            {
                this.transform.localPosition = new Vector3(-292.2f, 512.6f, 0.0f);
                this.transform.localEulerAngles = Vector3.zero;
            }
        }
        maxGaugeEffectControl = new ParticleSystem.MainModule[maxGaugeEffect.Length];
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            // MainModule is a struct view onto its particle system, so setting fields on these
            // copies later changes the systems themselves.
            maxGaugeEffectControl[i] = maxGaugeEffect[i].main;
        }
        SetMaxGaugeEffectColor(0);
        ResetGauge();
    }

    /// <summary>
    /// 最大ゲージエフェクトの色設定
    /// </summary>
    /// <param name="_idx">色インデックス</param>
    public void SetMaxGaugeEffectColor(int _idx)
    {
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            // Even indices take the sub color and odd ones the main color; _idx must be valid in
            // both color arrays.
            if (i % 2 == 0)
            {
                maxGaugeEffectControl[i].startColor = maxEffectSubColor[_idx];
            }
            else
            {
                maxGaugeEffectControl[i].startColor = maxEffectMainColor[_idx];
            }
        }
    }

    void Update()
    {
        // An active MAX mark doubles as the already-full flag, so the gauge stops easing once it
        // shows.
        if (!maxMark.gameObject.activeSelf)
        {
            if (IsGaugeMax())
            {
                // At max the cutoff jumps straight to full instead of easing.
                SetGauge(gaugeMaxCut);
            }
            else
            {
                // Target = 1 − (1 − gaugeMaxCut)·value/gaugeMaxVal; with 0.25 and 0.9, value 0.45
                // gives 1 − 0.75·0.5 = 0.625. Lerp by deltaTime·10 closes part of the gap each
                // frame, e.g. one sixth at 60 fps.
                SetGauge(Mathf.Lerp(GetGaugeCutoff(), 1.0f - ((1.0f - gaugeMaxCut) * gaugeValue / gaugeMaxVal),Time.deltaTime * fluctuationSpeed));
            }
            // Checked after setting, so the max look starts in the same frame the cutoff arrives.
            if (GetGaugeCutoff() <= gaugeMaxCut)
            {
                ChangeGaugeMax();
            }
        }
        else
        {
            // Scale pulses between 1.0 and 1.2, since (1 + sin t)·0.1 spans 0 to 0.2, with t
            // advancing 2.25 rad per second.
            maxMark.transform.SetLocalScale(1.0f + (1.0f + Mathf.Sin(maxMarkExpandTime)) * 0.1f, 1.0f + (1.0f + Mathf.Sin(maxMarkExpandTime)) * 0.1f,maxMark.transform.localScale.z);
            maxMarkExpandTime += Time.deltaTime * 2.25f;
        }
    }

    private void SetGauge(float _per)
    {
        gauge.material.SetFloat("_Cutoff", _per);
    }

    private float GetGaugeCutoff()
    {
        return gauge.material.GetFloat("_Cutoff");
    }

    /// <summary>
    /// ゲージがマックスになった場合
    /// </summary>
    /// <param name="_setting">設定中かどうか</param>
    private void ChangeGaugeMax(bool _setting = false)
    {
        gauge.material.color = gaugeColor[1];
        maxMark.gameObject.SetActive(true);
        maxMarkExpandTime = 0.0f;
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            maxGaugeEffectControl[i].loop = true;
        }
        maxGaugeEffect[0].Play();

        //エフェクト
        if (!_setting)
        {
            // The effect is placed at and parented to the controlled character for memberNo, so it
            // follows that character.
            Instantiate(Resources.Load(ResourceName.EFFECT_SUPERGAUGE_MAX), CAC.MCM.GetControlChara(memberNo).GetPos(), Quaternion.identity, CAC.MCM.GetControlChara(memberNo).transform);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BALL_GAUGE_MAX_2);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MAX_GAUGE, true, 0.0f, 0.7f);
        }
        else
        {
            // Silent path used by AddGauge: no effect or sounds, and the cutoff is snapped to full
            // at once.
            SetGauge(gaugeMaxCut);
        }
    }

    /// <summary>
    /// ゲージを増やす
    /// </summary>
    /// <param name="_value">増加量</param>
    /// <param name="_setting">設定中かどうか</param>
    public void AddGauge(float _value, bool _setting = false)
    {
        gaugeValue += _value;
        // Clamps overshoot, e.g. 0.8 + 0.3 becomes 0.9; negative input is not clamped at zero.
        if (IsGaugeMax())
        {
            gaugeValue = gaugeMaxVal;
        }
        // Without _setting the max look comes later, when Update sees the eased cutoff reach
        // gaugeMaxCut.
        if (_setting)
        {
            if (IsGaugeMax())
            {
                ChangeGaugeMax(_setting);
            }
        }
    }

    /// <summary>
    /// ゲージのリセット
    /// </summary>
    public void ResetGauge()
    {
        // Cutoff 1.0 is the empty look, and hiding the MAX mark lets Update resume easing.
        SetGauge(1.0f);
        gaugeValue = 0.0f;
        gauge.material.color = gaugeColor[0];
        maxMark.gameObject.SetActive(false);
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            maxGaugeEffectControl[i].loop = false;
        }
        isUseSuperShot = false;
        maxMark.SetSprite("tex_supershot_max");
    }

    /// <summary>
    /// ゲージがマックスかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsGaugeMax()
    {
        return gaugeValue >= gaugeMaxVal;
    }

    /// <summary>
    /// ゲージ数値の取得
    /// </summary>
    /// <returns></returns>
    public float GetGaugeValue()
    {
        return gaugeValue;
    }

    /// <summary>
    /// スーパーショット使用ボタン押下
    /// </summary>
    public void ClickChangeUseSuperShot()
    {
        //マルチポーズ中
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
            return;
        }
        // A click on a gauge that is not full does nothing, except in debug MAX mode where it
        // fills the gauge, and Update then shows the max look.
        if (!IsGaugeMax())
        {
            if (DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
            {
                AddGauge(gaugeMaxVal);
            }
            return;
        }
        if (!CAC.MCM.IsPlayer(memberNo))
        {
            return;
        }

        // Each valid click flips between ready and cancelled, swapping the sprite and notifying
        // CAC.MCM.
        isUseSuperShot = !isUseSuperShot;
        if (isUseSuperShot)
        {
            maxMark.SetSprite("tex_supershot_shot");
            CAC.MCM.SuperShotReady(memberNo);
            useSuperShotEffect.Play();
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BALL_GAUGE_MAX);
        }
        else
        {
            maxMark.SetSprite("tex_supershot_max");
            CAC.MCM.SuperShotCancel(memberNo);
        }
    }
}
