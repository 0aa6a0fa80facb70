/*
 * Drives one gacha capsule, which can be coloured, pocketed and opened. Awake paints the lower lid
 * one of six palette colours at random. Until the capsule is pocketed, its contacts go to
 * hitCallBack; after that, Update counts up pocketInTime, which CheckPocketIn reads. Open turns
 * off the collider and starts _Open, which moves the capsule from anchor 0 to anchor 1 and then
 * pulls the two lids apart. Five-pull mode shortens every wait. rareEffect[0] is the aura and
 * rareEffect[1] is the shoot effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// ガチャカプセルの制御クラス
/// </summary>
public class GachaCapsule : MonoBehaviour
{
  #region Inspector参照

  [SerializeField]
  public int num;

  #region コンポーネント参照

  [SerializeField]
  public Rigidbody Rigid;

  #endregion
  [SerializeField]
  private GameObject upperLid;

  [SerializeField]
  private GameObject lowerLid;

  /// <summary>
  /// 移動アンカー
  /// </summary>
  [SerializeField]
  [HeaderAttribute("移動アンカー")]
  private Transform[] moveAnchor;

  /// <summary>
  /// レアエフェクト
  /// </summary>
  [SerializeField]
  [HeaderAttribute("レアエフェクト")]
  private ParticleSystem[] rareEffect;

  /// <summary>
  /// Uniform local scale set when _Open places the capsule at the start anchor.
  /// </summary>
  private float EXPAND_SCALE = 400f;

  #endregion


  private float crashSeTime;


  /// <summary>
  /// Set through SetIsPocketIn. While true, contacts are no longer forwarded and pocketInTime
  /// grows.
  /// </summary>
  private bool isPocketIn;
  public bool IsPocketIn {
    get { return isPocketIn; }
  }

  /// <summary>
  /// Only _Open reads this, to decide whether to play and reposition the aura.
  /// </summary>
  private bool isRare;
  public bool IsRare {
    set { isRare = value;  }
  }


  /// <summary>
  /// Grows in Update while pocketed and is never reset in this class.
  /// </summary>
  private float pocketInTime;

  public void SetIsPocketIn(bool _flg)
  {
    isPocketIn = _flg;
  }

  /// <summary>
  /// Cached from lowerLid in Awake, so SetColor fails if called before Awake.
  /// </summary>
  MeshRenderer capsuleRenderer;
  private int kindCapsule;

  public void Awake()
  {
    capsuleRenderer = lowerLid.GetComponent<MeshRenderer>();

    Debug.Log("capsuleRenderer " + capsuleRenderer.name);


    isPocketIn = false;
    // The int overload excludes the max, giving 0–5. Every value matches a case, so the cyan
    // initializer is always overwritten.
    int random = UnityEngine.Random.Range(0, 6);
    Color capColor = ColorPalet.cyan;
    switch (random)
    {
      case 0:
        capColor = ColorPalet.red;
        break;
      case 1:
        capColor = ColorPalet.green;
        break;
      case 2:
        capColor = ColorPalet.blue;
        break;
      case 3:
        capColor = ColorPalet.cyan;
        break;
      case 4:
        capColor = ColorPalet.magenta;
        break;
      case 5:
        capColor = ColorPalet.yellow;
        break;
    }
    SetColor(capColor);

  }

  #region Update

  /// <summary>
  /// 毎フレームの処理
  /// </summary>
  void Update()
  {
    // ポケット入りしていたら経過時間を入れる
    if (isPocketIn)
    {
      pocketInTime += Time.deltaTime;
    }
  }


  #endregion

  #region 当たり判定

  private void OnTriggerEnter(Collider _col)
  {
    // Once pocketed, the capsule stops reporting hits. GachaCharacter.Hit is what sets the flag.
    if (!isPocketIn)
    {
      if (hitCallBack != null)
      {
        hitCallBack(_col.gameObject);
      }
    }
  }

  /// <summary>
  /// 当たり判定
  /// </summary>
  /// <param name="_col"></param>
  private void OnCollisionEnter(Collision _col)
  {
    if (!isPocketIn)
    {
      if (hitCallBack != null)
      {
        hitCallBack(_col.gameObject);
      }
    }
    // Each counter stops at 1, so each reaction happens at most once per capsule.
    if (_col.gameObject.tag == "GoalHoop" && ringHitCnt < 1)
    {
      ringHitCnt++;
    }
    if (_col.gameObject.tag == "Field" && floorHitCnt < 1)
    {
      // Only a landing with relative vertical speed above 1 counts. A softer first touch leaves
      // the counter at 0, so a later harder bounce can still play the sound.
      if (_col.relativeVelocity.y > 1.0f)
      {
        floorHitCnt++;
        SingletonCustom<AudioManager>.Instance.SePlay(
        AudioManager.SE_INDEX.COURT_HIT, false, 0f, 0.6f, 1f, 0f);
      }
    }
  }

  /// <summary>
  /// Receives the other object of a trigger or collision contact.
  /// </summary>
  public delegate void Hit(GameObject _obj);
  public Hit hitCallBack;

  private int ringHitCnt;
  private int floorHitCnt;
  #endregion

  /// <summary>
  /// 移動アンカー取得
  /// </summary>
  /// <param name="_index">0:アニメのスタート,1:ドロップ位置</param>
  /// <returns></returns>
  public Transform GetMoveAnchor(int _index)
  {
    // There is no bounds check, so an index outside moveAnchor throws.
    return moveAnchor[_index];
  }


  #region 回転

  /// <summary>
  /// 物理挙動を止める
  /// </summary>
  public void Freeze()
  {
    Rigid.isKinematic = true;
  }

  /// <summary>
  /// 運動物理演算
  /// </summary>
  /// <param name="_value"></param>
  public void SetKinematic(bool _value)
  {
    Rigid.isKinematic = _value;
  }

  #endregion

  #region カプセル開封

  public void Open(Action _OnOpenCapsule,bool _isFive)
  {
    // Turned off first, so the opening capsule raises no more contact events and never calls
    // hitCallBack.
    GetComponent<Collider>().enabled = false;

    OnOpenCapsule = _OnOpenCapsule;
    StartCoroutine(_Open(_isFive));

    
  }
  private Action OnOpenCapsule;
  /// <summary>
  /// Normal timeline: 1 s tween, 2.0 s wait, 0.6 s shake and wait, lids open, then a 1.0 s wait,
  /// about 3.6 s in all. In five-pull mode the total is 0.3 + 0.2 + 0.8 = 1.3 s.
  /// </summary>
  private IEnumerator _Open(bool _isFive)
  {
    // 初期位置に
    transform.position = moveAnchor[0].transform.position;
    transform.localScale = new Vector3(EXPAND_SCALE, EXPAND_SCALE, EXPAND_SCALE);

    if (isRare)
    {
      rareEffect[0].Play();
      StartCoroutine(RareEffectAdjustDirection(_isFive));
    }

    var itweenTime = 1.0f;
    if (_isFive)
    {
      itweenTime = 0.2f;
    }
    iTween.MoveTo(gameObject, iTween.Hash(
        iTween.PARAM_LIST.X, moveAnchor[1].transform.position.x,
        iTween.PARAM_LIST.Y, moveAnchor[1].transform.position.y,
        iTween.PARAM_LIST.Z, moveAnchor[1].transform.position.z,
        iTween.PARAM_LIST.TIME, itweenTime, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
    
    iTween.RotateTo(gameObject, iTween.Hash(
        iTween.PARAM_LIST.X, 0, 
        iTween.PARAM_LIST.Y, 0,
        iTween.PARAM_LIST.Z, 45f,
      iTween.PARAM_LIST.TIME, itweenTime));

    // Runs right after the tweens start, not when they finish.
    OnOpenCapsule.Invoke();

    if (_isFive)
    {
      yield return new WaitForSeconds(0.3f);
    }
    else
    {
      yield return new WaitForSeconds(2.0f);
    }

    // Stops the aura as RareEffectAdjustDirection's matching 2.0 s or 0.3 s wait ends.
    StopRareAuraEffect();

    var shakeTime = 0.6f;
    if (_isFive)
    {
      shakeTime = 0.2f;
    }
    
    // Five-pull mode skips the shake but still waits shakeTime (0.2 s) below.
    if (!_isFive)
    {
      iTween.ShakePosition(gameObject, iTween.Hash(iTween.PARAM_LIST.X, -20.0f, iTween.PARAM_LIST.Y, -20.0f, iTween.PARAM_LIST.TIME, shakeTime));
    }

    yield return new WaitForSeconds(shakeTime);

		// The lids move ±4 on local Y over 3 s, but each reaches its rotation within 0.05 s.
		iTween.MoveTo(upperLid, iTween.Hash("position", new Vector3(0.03f, 4, 0.0f), "islocal", 
    true, "time", 3.0f, "easetype", iTween.EaseType.easeOutExpo));

		iTween.RotateTo(upperLid,iTween.Hash("rotation",new Vector3(12.0f,359.0f,0.0f),"islocal",
    true,"time",0.05f,"onComplete","ballrot","easetype",iTween.EaseType.easeOutExpo));

		iTween.MoveTo(lowerLid, iTween.Hash("position", new Vector3(0.0f, -4, -0.03f), "islocal", 
    true, "time", 3.0f, "easetype", iTween.EaseType.easeOutExpo));

		iTween.RotateTo (lowerLid,iTween.Hash("rotation",new Vector3(324,330,10),"islocal",
    true,"time",0.05f,"onComplete","ballrot","easetype",iTween.EaseType.easeOutExpo));

    if (_isFive)
    {
      yield return new WaitForSeconds(0.8f);
    }
    else
    {
      yield return new WaitForSeconds(1.0f);
    }

  }


  // レアエフェクトの向きを調整
  private IEnumerator RareEffectAdjustDirection(bool _isFive)
  {
    // Moves the aura's first child under the capsule so it follows the tween. The parent is then
    // hidden for one frame (yield null) and re-enabled and played at half scale.
    Transform auraTrans = rareEffect[0].transform.GetChild(0);
    auraTrans.parent = transform;
    auraTrans.localScale = Vector3.one * 0.5f;
    rareEffect[0].gameObject.SetActive(false);
    rareEffect[0].transform.localScale = Vector3.one * 0.5f;
    yield return null;
    rareEffect[0].gameObject.SetActive(true);
    rareEffect[0].Play();
    if (_isFive)
    {
      yield return new WaitForSeconds(0.3f);
    }
    else
    {
      yield return new WaitForSeconds(2.0f);
    }
    rareEffect[0].Stop();
    // Only the moved child is hidden, and it stays parented to the capsule.
    auraTrans.gameObject.SetActive(false);
  }

  #endregion


  #region その他

  /// <summary>
  /// ポケット入りしてから一定時間経過したかを返す
  /// </summary>
  /// <returns></returns>
  public bool CheckPocketIn()
  {
    // Example: if pocketed with pocketInTime at 0.4, this returns false; it returns true once
    // another 0.1 s of Updates has passed.
    return isPocketIn && pocketInTime >= 0.5f;
  }

  /// <summary>
  /// 色変え
  /// </summary>
  public void SetColor(Color _col)
  {
    Debug.Log("capsuleRenderercapsuleRenderer " + capsuleRenderer.name);
    // Reading .material gives this renderer its own material instance, so other capsules keep
    // their colours.
    capsuleRenderer.material.SetColor("_Color", _col);
  }

  public void PlayRareAuraEffect()
  {
    // Calls DelayRareAuraEffect by name after 0.7 s; nameof keeps the string matching the method.
    Invoke(nameof(DelayRareAuraEffect), 0.7f);

  }
  void DelayRareAuraEffect()
  {
    rareEffect[0].Play();

    SingletonCustom<AudioManager>.Instance.SePlay(
        AudioManager.SE_INDEX.GACHA_RARE_AURA, false);
  }
  public void StopRareAuraEffect()
  {
    rareEffect[0].Stop();

  }

  public void PlayRareShootEffect()
  {
    // Index 1 is the shoot effect, separate from the aura at index 0.
    rareEffect[1].Play();
  }

  #endregion

}
