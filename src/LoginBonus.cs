using System;
using UnityEngine;
using TMPro;

/// <summary>
/// Login bonus dialog. The day's bonus is given once per calendar day; the day count runs through
/// BONUS_POINT and then starts again. On a day already paid the dialog closes at once.
/// </summary>
public class LoginBonus : MonoBehaviour
{
	public const string PREF_LOGIN_BONUS_DATE = "PREF_LOGIN_BONUS_DATE";
	public const string PREF_LOGIN_BONUS_DAY = "PREF_LOGIN_BONUS_DAY";
	private static readonly int[] BONUS_POINT = { 100, 100, 100, 200, 200, 200, 500 };

	[SerializeField, Header("ボーナステキスト")]
	private TextMeshPro bonusText;

	private Action callBackEndProcess;

	public void SetCallBackEndProcess(Action _callBack)
	{
		callBackEndProcess = _callBack;
	}

	void Start()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (PlayerPrefs.GetString(PREF_LOGIN_BONUS_DATE, string.Empty) == today)
		{
			Close();
			return;
		}
		int day = PlayerPrefs.GetInt(PREF_LOGIN_BONUS_DAY, 0) % BONUS_POINT.Length;
		PlayerPrefs.SetString(PREF_LOGIN_BONUS_DATE, today);
		PlayerPrefs.SetInt(PREF_LOGIN_BONUS_DAY, day + 1);
		GameSaveData.AddHavePoint(BONUS_POINT[day]);
		PlayerPrefs.Save();
		bonusText.text = (day + 1) + "日目" + Environment.NewLine + BONUS_POINT[day] + "ポイント";
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// 戻るキーのボタン音は SceneManager が鳴らす
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		Close();
	}

	public void ClickCloseBtn()
	{
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd) return;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		LayerEnd(SceneManager.LayerCloseType.NORMAL);
	}

	void Close()
	{
		Destroy(gameObject);
		callBackEndProcess();
	}
}
