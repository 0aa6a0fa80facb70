/*
 * Shows the saved point total in a TextMeshPro label followed by addText. The shown number counts
 * toward the saved value a step per frame after UpdateDisplay reloads that value.
 */
using UnityEngine;

public class HavePointDisplay : MonoBehaviour {
	[SerializeField, Header("所持ポイント")] private TMPro.TextMeshPro havePointText;
	[SerializeField, Header("追加テキスト")] private string addText;

	private int havePoint;
	private int showHavePoint;
	private float UPDATE_INTERVAL;
	private float updateInterval;

	private bool IS_UN_TIMESCALE;

	void OnEnable() {
		showHavePoint = havePoint = GameSaveData.GetHavePoint();
		havePointText.text = showHavePoint.ToString() + addText;
	}

	void Update() {
		//表示更新
		if (showHavePoint != havePoint) {
			if (IS_UN_TIMESCALE) {
				updateInterval -= Time.unscaledDeltaTime;
			}
			else {
				updateInterval -= Time.deltaTime;
			}
			// Steps by 9 while the gap is at least 9, then by 1, so going from 0 to 20 shows 9,
			// 18, 19, 20 over four frames.
			if (showHavePoint < havePoint) {
				if (havePoint - showHavePoint >= 9) {
					showHavePoint += 9;
				}
				else {
					showHavePoint += 1;
				}
			}
			else {
				if (showHavePoint - havePoint >= 9) {
					showHavePoint -= 9;
				}
				else {
					showHavePoint -= 1;
				}
			}
			havePointText.text = showHavePoint.ToString() + addText;
		}
	}

	//他スクリプトから表示を更新させる
	public void UpdateDisplay() {
		// Only the target changes here; Update animates the label toward it.
		havePoint = GameSaveData.GetHavePoint();
	}

	#region デバッグメニュー呼び出し
	public void ClickDebug() {
		if (!DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX)) {
			return;
		}
		GameSaveData.AddHavePoint(5000, true);
		DM.Instance.OpenDialog(new object[] { DM.PARAM_LIST.DIALOG_TEXT, "5000Pを" + System.Environment.NewLine + "獲得しました" });
		UpdateDisplay();
	}
	#endregion
}
