/*
 * Hands WaitAfterExec the inspector's lifeTime and a callback that destroys this object.
 */
using UnityEngine;

public class SimpleEffect : MonoBehaviourExtension
{
    [SerializeField, Header("削除までの時間")]
    float lifeTime;
    void Start()
    {
        WaitAfterExec(lifeTime, () => { Destroy(this.gameObject); });
    }
}
