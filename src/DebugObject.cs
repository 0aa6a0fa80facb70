/*
 * Active only in debug mode; when inactive, its local Y is also set to 2000.
 */
using UnityEngine;

//debugのときは表示、本番ではいったん閉まって消さない
public class DebugObject : MonoBehaviour {
	void Awake()
	{
		gameObject.SetActive(DebugManager.Instance.IsDebug());
		if(!gameObject.activeSelf)
		{
			transform.SetLocalPositionY(2000.0f);
		}
	}
}
