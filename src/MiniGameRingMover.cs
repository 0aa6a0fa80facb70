/*
 * Swings each ring back and forth along moveDir around its start position on a sine wave. Each
 * later ring lags by timeInterval, so the rings move in a staggered line.
 */
using UnityEngine;

public class MiniGameRingMover : MonoBehaviour
{
    [SerializeField, Header("リング")] MiniGameRing[] ring = null;
    [SerializeField, Header("移動方向")] Vector3 moveDir = Vector3.right;//移動方向
    [SerializeField, Header("移動速度")] float moveSpeed = 1f;//移動速度
    [SerializeField, Header("移動制限")] float moveLimit = 1f;//移動制限
    [SerializeField, Header("リング同士の間隔")] float timeInterval = 0.4f;

    float moveTime = 0f;

    void Update() {
        moveTime += moveSpeed * Time.deltaTime; //時間経過

        for (int i = 0; i < ring.Length; i++)
        {
            //各的に時間を加算する
            ring[i].Rigid.position = ConvertLocalPos(ring[i].DefPos, moveTime, i);
        }
    }

    #region 移動

    /// <summary>
    /// 移動先の座標を返す
    /// </summary>
    Vector3 ConvertLocalPos(Vector3 defPos, float _moveTime, int _no) {

        Vector3 pos = defPos;
        // The offset is sin(moveTime − index × timeInterval) × moveLimit along moveDir, so it
        // stays within ±moveLimit times moveDir's length. For example, at moveTime 1.57 ring 0 is
        // near full offset and ring 1 is at about 0.92 of it.
        pos += moveDir * Mathf.Sin(_moveTime - (_no * timeInterval)) * moveLimit;//移動計算

        return pos;
    }

    #endregion
}
