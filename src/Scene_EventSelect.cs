/*
 * Runs the event selection menu. On enable it makes sure the menu BGM is playing, registers
 * LayerEnd as the current layer close callback, and shows ads and the tournament panel. The button
 * handlers act only while that callback is still the current one, then move to the online battle,
 * tournament, one-on-one or title scene.
 */
using UnityEngine;

public class Scene_EventSelect : MonoBehaviour {
	[SerializeField, Header("トーナメント情報")] private GameObject[] tournamentDataObj;
	[SerializeField, Header("情報テキスト")] private TMPro.TextMeshPro[] jointText;

	private void OnEnable() {
		if (!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU)) {        //BGM 再生状態取得
			// The menu BGM restarts only when it is not already playing, so an existing menu track
			// keeps going.
			AudioManager.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);       //BGM停止
			AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, 0.75f, 1f, 0f);      //BGM再生
		}
		OpenLayer();
		AdManager.Instance.ShowFullScreen(0);
		ShowTournamentData();
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	#region 終了判定
	private void LayerEnd(SceneManager.LayerCloseType _closeType) {
		ReturnScene();
	}

	#region 終了条件
	private void OpenLayer() {
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}
	private bool IsActive() {
		// Delegate equality holds while this menu's callback is the current one; once another
		// layer registers its own callback, clicks here are ignored.
		return SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}
	#endregion
	#endregion

	#region トーナメント情報がある場合は表示状態にして開始時間を表示する
	/// <summary>
	/// Panel 0 with jointText[0] shows the joined or running state, and panel 1 with jointText[1]
	/// shows the days until the next tournament, both judged by the network clock. Exactly one
	/// panel is active.
	/// </summary>
	private void ShowTournamentData() {
		// 参加中
		if (GameSaveData.IsTournamentPt()) {
			jointText[0].text = "参加中";
			tournamentDataObj[0].SetActive(true);
			tournamentDataObj[1].SetActive(false);
		}
		// 開催判定
		else if (GameSaveData.CheckNeedTournamentOpponent(NiftyNetwork.Instance.GetClock()) != GameSaveData.TournamentType.MAX) {
			jointText[0].text = "開催中";
			tournamentDataObj[0].SetActive(true);
			tournamentDataObj[1].SetActive(false);
		}
		else {
			jointText[1].text = "開催まであと " + GameSaveData.CheckNextTournamentOpenDays(NiftyNetwork.Instance.GetClock()) + " 日";
			tournamentDataObj[0].SetActive(false);
			tournamentDataObj[1].SetActive(true);
		}
	}
	#endregion

	#region ボタン処理
	public void ClickEventBtn(int _eventNo) {
		if (!IsActive()) {
			return;
		}
		switch (_eventNo) {
		case 0://オンライン対戦へ進む
			PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);
			GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
			SceneManager.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false);
			break;
		case 1://トーナメントへ進む
			// Both tournament and one-on-one need DEFINE_SIGN_UP to be nonzero; otherwise the
			// scene does not change.
			if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0) {      //新規登録していなければ
				DM.Instance.OpenDialog(new object[] { DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + System.Environment.NewLine + "設定してください" });
			}
			else {                                                  //登録していれば
				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
				SceneManager.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
			}
			break;
		case 2://1VS1へ進む
			if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0) {      //新規登録していなければ
				DM.Instance.OpenDialog(new object[] { DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + System.Environment.NewLine + "設定してください" });
			}
			else {                                                  //登録していれば
				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.RANDOM_MATCH);
				SceneManager.Instance.NextScene(SceneManager.SceneType.RANDOM_MATCH, LoadingManager.FADE_TYPE.OUT, false);
			}
			break;
		default:
			break;
		}
		// The button sound plays for every number, including unknown numbers and the unregistered
		// case.
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void ReturnScene() {
		SceneManager.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	public void ClickReturnBtn() {
		if (!IsActive()) {
			return;
		}
		ReturnScene();
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	#endregion
}
