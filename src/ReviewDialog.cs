/*
 * Counts calls to Show in PlayerPrefs and, until the player chooses to rate, opens a two-button
 * rating prompt on some of those calls. The static isOpen flag stays set from ShowDialog until
 * either button callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReviewDialog : MonoBehaviour {
	private static bool isOpen = false;

	public const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";
	private const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";
	private const int FIRST_INTERVAL = 2;
	private const int SECOND_INTERVAL = 4;

	public static void Show() {
		// PlayerPrefs keys are the constant names with 0 appended. Once the flag key is 1, nothing
		// is counted or shown again, and nothing is counted while another dialog is open.
		if (!DM.Instance.IsOpen() && PlayerPrefs.GetInt(SAVE_REVIEW_FLG + 0, 0) == 0) { // 評価済み
			PlayerPrefs.SetInt(SAVE_REVIEW_COUNT + 0, PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0) + 1); // 起動回数加算
			PlayerPrefs.Save();
			// The prompt shows on the second counted call and on every multiple of 4: counts 2, 4,
			// 8 and 12 show it, while 3 and 6 do not.
			if (PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0, 0) == FIRST_INTERVAL || PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 0, 0) % SECOND_INTERVAL == 0) {
				ShowDialog();
			}
		}
	}

	private static void ShowDialog() {
		string text = string.Empty;
		string button1 = string.Empty;
		string button2 = string.Empty;
		if (Define.IsEnglishLanguage()) {
			text = "If you enjoy playing " + Define.APP_NAME_EN + "," + System.Environment.NewLine + "please take a moment" + System.Environment.NewLine + "to rate the app." + System.Environment.NewLine + "Thank you for your support!";
			button1 = "Rate now";
			button2 = "Not now";
		}
		else {
			text = "<color=#FFFF00FF>" + Define.APP_NAME_JP + "を" + System.Environment.NewLine + "プレイしていただき" + System.Environment.NewLine + "ありがとうございます！</color>" + System.Environment.NewLine + System.Environment.NewLine + "アプリを楽しいと思って" + System.Environment.NewLine + "いただけましたら、" + System.Environment.NewLine + "評価をお願いします！";
			button1 = "今すぐ評価";
			button2 = "あとで";
		}
		DM.Instance.OpenDialog(new object[] {
				DM.PARAM_LIST.DIALOG_TEXT, text,
				DM.PARAM_LIST.CHAR_SIZE, 7f,
				DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { button1, button2 }),
				DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { OpenStore, ReviewLater }),
				DM.PARAM_LIST.BUTTON_CHAR_SIZE, 280f,
				DM.PARAM_LIST.SHOW_BACK_FADE, true,
				DM.PARAM_LIST.DIALOG_SIZE_W, 630f,
				DM.PARAM_LIST.DIALOG_SIZE_H, 500f
			});
		isOpen = true;
	}

	private static void OpenStore() {
		Application.OpenURL(Define.URL_ANDROID_STORE);
		// Setting the flag ends all future prompts, while Not now leaves it unset so the count
		// keeps going.
		PlayerPrefs.SetInt(SAVE_REVIEW_FLG + 0, 1);
		PlayerPrefs.Save();
		isOpen = false;
	}

	private static void ReviewLater() {
		isOpen = false;
	}

	public static bool IsOpen() {
		return isOpen;
	}
}
