/*
 * When an object tagged "Ball" enters the ring's trigger, marks the ring's panel as ball-hit once,
 * nudges it forward, moves it under the ring's parent and plays its hit effect.
 */
using UnityEngine;

public class MiniGameRing : MonoBehaviour
{
    [SerializeField, Header("パネル")] MiniGameTarget panel = null;

    Rigidbody rigid = null;
    Vector3 defPos = default;

    public Rigidbody Rigid => rigid;
    public Vector3 DefPos => defPos;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        // Captured once at Start; MiniGameRingMover reads it through DefPos as the centre of the
        // ring's swing.
        defPos = transform.position;
    }

    void OnTriggerEnter(Collider _col) {
        if (_col.tag == "Ball" && !panel.IsBallHit) {
            panel.GetRigidBody().AddForce(Vector3.forward * 0.1f, ForceMode.Impulse);//ボール衝突
            panel.IsBallHit = true;
            panel.transform.parent = transform.parent;
            panel.PlayHitEffect(panel.transform.position);
        }
    }
}
