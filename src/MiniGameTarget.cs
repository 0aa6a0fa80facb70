using UnityEngine;

public class MiniGameTarget : MonoBehaviour
{
    [SerializeField,Header("獲得ポイント")] int point = 0;

    //当たった
    public bool IsHit { get; set; } = false;
    Rigidbody rigidBody = null;

    bool isBallHit = false;
    public bool IsBallHit
    {
        get => isBallHit;
        set => isBallHit = value;
    }
    bool isDeskHit = false;

    Vector3 localPosDef = default;
    Vector3 localRotDef = default;
    Transform parentDef = null;

    [SerializeField, Header("ヒットエフェクト")] ParticleSystem hitEffect = null;

    /// <summary>
    /// The Rigidbody is fetched before Init, which needs it.
    /// </summary>
    void Start() {
        rigidBody = GetComponent<Rigidbody>();
        localPosDef = transform.localPosition;
        localRotDef = transform.localRotation.eulerAngles;
        parentDef = transform.parent;
        Init();
    }

    public void Init() {
        IsHit = false;
        isBallHit = false;
        isDeskHit = false;
        rigidBody.isKinematic = false;
        transform.parent = parentDef;
    }

    /// <summary>
    /// Until the ball hits, the pose is restored every frame, so physics cannot move the panel.
    /// Once it is 1 unit or more from its starting place on its first parent (the ring, which the
    /// hit detaches it from), it counts as hit. IsHit then stays set until Init.
    /// </summary>
    void Update() {
        // Kept awake so the rigidbody keeps simulating while it is held in place.
        if (rigidBody.IsSleeping()) {
            rigidBody.WakeUp();
        }

        if (!isBallHit) {
            transform.localPosition = localPosDef;
            transform.localRotation = Quaternion.Euler(localRotDef);
        }

        if (!IsHit)
        {
            if (CalcManager.Length(localPosDef, parentDef.InverseTransformPoint(transform.position)) >= 1f)
            {
                IsHit = true;
            }
        }
    }

    public int GetPoint()
    {
        return point;
    }

    void OnCollisionEnter(Collision _col) {
        if (_col.gameObject.tag == "Field" && !isDeskHit) {
            isDeskHit = true;
        }
    }

    public void PlayHitEffect(Vector3 _pos) {
        hitEffect.transform.position = _pos;
        hitEffect.Play();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MIMIGAME_EFFECT);
    }

    public void SetIsKinematic(bool _flg) {
        rigidBody.isKinematic = _flg;
    }

    public Rigidbody GetRigidBody() {
        return rigidBody;
    }
}
