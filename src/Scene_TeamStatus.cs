/*
 * Lets the player spread a pool of team status points over a set of gauges and then save or
 * discard the result. OnEnable registers a layer close callback and calls ResetData. ResetData
 * loads the stored values for whichever slot applies (school edit data, single play, or a selected
 * player number) and subtracts them from the saved point total to get the points left. Arrow and
 * gauge-scale clicks move points between the pool and one gauge, keeping teamStatusParam and the
 * gauge in step. Decision saves the edited values, while return or closing the layer saves the
 * copy taken at load.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Scene_TeamStatus : MonoBehaviour
{

	[SerializeField]
	[HeaderAttribute("ゲージリスト")]
	private TeamStatusParamGauge[] teamStatusParamGauge;
	/// <summary>
	/// Unspent points: the saved total minus the sum of the current params. For example, a total of
	/// 30 with params 5, 5 and 5 leaves 15.
	/// </summary>
	private int teamStatusPoint;

	/// <summary>
	/// チームステータスポイントのテキスト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("チームステータスポイントテキスト")]
	private TextMeshPro teamStatusPointText;
	[SerializeField]
	[HeaderAttribute("学校名テキスト")]
	private TextMeshPro schoolNameText;

	/// <summary>
	/// ステータスパラメータ
	/// </summary>
	private int[] TeamStatusParamTemp = new int[(int)SchoolData.Define.TEAM_STATUS_MAX];

	private int[] teamStatusParam = new int[(int)SchoolData.Define.TEAM_STATUS_MAX];


	private void OnDisable()
	{
		CancelInvoke();
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		return (SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd);
	}

	void OnEnable ()
	{
		if(!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
		{
			AudioManager.Instance.BgmStop();
			AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT);
		}

		OpenLayer();

		ResetData();
		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	private void ResetData()
	{
		teamStatusPoint = GameSaveData.GetTeamStatusPoint();
		for(int i = 0; i < teamStatusParam.Length; i++)
		{
			// GetSelectTeamStatus is called again on each pass; every value comes from the same
			// slot choice.
			teamStatusParam[i] = GetSelectTeamStatus()[i];
			TeamStatusParamTemp[i] = teamStatusParam[i];
			teamStatusPoint -= teamStatusParam[i];
			// Passing the three handlers lets each gauge report its own index back to this scene.
			teamStatusParamGauge[i].SetGaugeData(i, teamStatusParam[i], ClickLeftArrow, ClickRightArrow, ClickGaugeScaleBtn);
		}
		teamStatusPointText.text = teamStatusPoint.ToString();
		schoolNameText.text = PlayerPrefs.GetString(Scene_SchoolEdit.PREF_TEMP_SCHOOL_NAME, string.Empty);
	}

	public void ClickLeftArrow(int _gaugeNo)
	{
		// Lower bound is zero. The right arrow caps at 10 and also needs a free point. The click
		// sound plays even when nothing changes.
		if(teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > 0)
		{
			teamStatusParamGauge[_gaugeNo].Reduce(1);
			teamStatusParam[_gaugeNo]--;
			teamStatusPoint++;
			teamStatusPointText.text = teamStatusPoint.ToString();
		}
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickRightArrow(int _gaugeNo)
	{
		if(teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < 10 && teamStatusPoint > 0)
		{
			teamStatusParamGauge[_gaugeNo].Add(1);
			teamStatusParam[_gaugeNo]++;
			teamStatusPoint--;
			teamStatusPointText.text = teamStatusPoint.ToString();
		}
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickGaugeScaleBtn(int _gaugeNo, int _gaugeValue)
	{
		if(teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() != _gaugeValue)
		{
			if(teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < _gaugeValue)
			{
				// Raising costs the difference. For example, going from 3 to 7 needs 4 points, and
				// with only 3 left nothing changes. Lowering from 9 to 7 refunds 2 with no check.
				if(teamStatusPoint >= _gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue())
				{
					teamStatusPoint -= _gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
					teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
					// The param is copied back from the gauge rather than from _gaugeValue, so it
					// matches whatever the gauge accepted.
					teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
					teamStatusPointText.text = teamStatusPoint.ToString();
				}
			}
			else if(teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > _gaugeValue)
			{
				teamStatusPoint += teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() - _gaugeValue;
				teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
				teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
				teamStatusPointText.text = teamStatusPoint.ToString();
			}
		}
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void SetSelectTeamStatus(int[] _status)
	{
		// Same three-way slot choice as GetSelectTeamStatus. Single mode uses -1 as the player
		// number; other modes use the selected player number.
		if(GameSaveData.IsEditSchoolData())
		{
			GameSaveData.SetSchoolEditTeamStatus(_status);
		}
		else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			GameSaveData.SetTeamStatus(_status, -1, true);
		}
		else
		{
			GameSaveData.SetTeamStatus(_status, GameSaveData.GetTeamStatusSelectPlayrNo(), true);
		}
	}

	private int[] GetSelectTeamStatus()
	{
		if(GameSaveData.IsEditSchoolData())
		{
			return GameSaveData.GetSchoolEditTeamStatus();
		}
		else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			return GameSaveData.GetTeamStatus(-1);
		}
		else
		{
			return GameSaveData.GetTeamStatus(GameSaveData.GetTeamStatusSelectPlayrNo());
		}
	}

	public void ClickReturnBtn()
	{
		if(!IsActive()) return;
		ReturnScene();
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void ReturnScene()
	{
		// Saves the untouched copy. Only school edit mode changes scene from here.
		SetSelectTeamStatus(TeamStatusParamTemp);
		if(GameSaveData.IsEditSchoolData())
		{
			SceneManager.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT, false);
		}
	}

	public void ClickDecisionBtn()
	{
		if(!IsActive()) return;
		SetSelectTeamStatus(teamStatusParam);
		if(GameSaveData.IsEditSchoolData())
		{
			SceneManager.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT, false);
		}
		else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			// In single mode the move to the main game waits for StartCallBack from the native ad
			// load; in any other mode outside school edit, deciding only saves.
			AdManager.Instance.ShowNativeAd(0, true);
			AdManager.Instance.NativeLoadStart(StartCallBack);
		}
		
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	public void ClickHelpBtn()
	{
		if(!IsActive()) return;
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickDebugPointBtn()
	{
		if(!IsActive()) return;
		// Adds 40 points and goes to this same scene type, so ResetData runs again with the larger
		// total.
		GameSaveData.AddTeamStatusPoint(40);
		SceneManager.Instance.NextScene(SceneManager.SceneType.TEAM_STATUS, LoadingManager.FADE_TYPE.OUT, false);
		
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void StartCallBack()
	{
		SceneManager.Instance.HideLoadingText();
		SceneManager.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
	}
}
