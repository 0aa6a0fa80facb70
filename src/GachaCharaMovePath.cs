/*
 * Holds a path of transforms and a move time set in the inspector, and returns the path as
 * transforms or as world positions. When pathVisible is on, the editor draws the path with iTween
 * and marks each point with a wire sphere.
 */
using UnityEngine;

public class GachaCharaMovePath : MonoBehaviour
{
  #region Inspector参照

  [SerializeField]
  [HeaderAttribute("パスを表示")]
  private bool pathVisible;

  [SerializeField]
  [HeaderAttribute("パス")]
  private Transform[] path;

  [SerializeField]
  [HeaderAttribute("移動時間")]
  private float moveTime;
  public float MoveTime { get { return moveTime; } }

  #endregion

  public Transform[] GetPath()
  {
    return path;
  }

  public Vector3[] GetPathPos()
  {
    // Positions are read at call time, so moving the anchors changes later results.
    Vector3[] pos = new Vector3[path.Length];
    for (int i = 0; i < path.Length; ++i)
    {
      pos[i] = path[i].position;
    }
    return pos;
  }

  #region 経路可視化
  private void OnDrawGizmos()
  {
    if (path != null && pathVisible)
    {
      iTween.DrawPath(path);
      for (int i = 0; i < path.Length; ++i)
      {
        Gizmos.DrawWireSphere(path[i].position, 0.2f);
      }
    }
  }
  #endregion
}
