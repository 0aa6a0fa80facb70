/*
 * Read-only dialog showing a school's name, its players placed on a field diagram and its team
 * status gauges. It acts as a scene singleton: Instance searches the scene when no instance is
 * cached, and CheckInstance destroys any other copy when it is enabled. Each OpenDialog overload
 * fetches name, formation, characters and team status. One takes a school number and data type,
 * the other a player number via common school data. Both open through the base class before laying
 * out players and filling the gauges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SchoolDetailsDialog : SimpleDialogBase
{
	// シングルトン用
	private static SchoolDetailsDialog instance;

	public static SchoolDetailsDialog Instance
	{
		get
		{
			// インスタンスが存在しなかったら探す
			if(instance == null)
			{
				// The search runs only while the cached reference is null, such as on first access
				// or after OnDestroy cleared it. If nothing is found it logs and returns null.
				instance = (SchoolDetailsDialog)FindObjectOfType(typeof(SchoolDetailsDialog));
				// それでもなかったら
				if (instance == null) 
				{
					Debug.Log(typeof(SchoolDetailsDialog) + "is nothing");
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// シングルトン用のインスタンスチェック
	/// </summary>
	protected bool CheckInstance()
	{
		if (this == Instance)
		{
			return (true);
		}
		GameObject.Destroy(this.gameObject);
		return (false);
	}

	public new void OnEnable()
	{
		CheckInstance();
		Resume();
	}

	public new void OnDestroy()
	{
		// Only the current singleton clears the static reference, so destroying a rejected
		// duplicate leaves it intact.
		if (this == Instance)
		{
			instance = null;
		}
	}

	private SchoolData.CharacterData[] nowCharaData = new SchoolData.CharacterData[(int)SchoolData.Define.CHARACTER_NUMBER];
	public virtual void Resume()
	{
	}

	public SchoolData.CharacterData[] NowCharaData
	{
		get { return nowCharaData; }
	}

	// 学校名
	[SerializeField]
	[HeaderAttribute("学校名")]
	private TextMeshPro schoolName;

	tk2dSprite sprite;
	/// <summary>
	/// フィールド左下アンカー
	/// </summary>
	[SerializeField]
	[HeaderAttribute("フィールド左下アンカー")]
	private Transform fieldLowerLeftAnchor;

	/// <summary>
	/// フィールド右上アンカー
	/// </summary>
	[SerializeField]
	[HeaderAttribute("フィールド右上アンカー")]
	private Transform fieldUpperRightAnchor;

	/// <summary>
	/// 外野用アンカー
	/// </summary>
	[SerializeField]
	[HeaderAttribute("外野用アンカー")]
	private Transform[] outFieldAnchor;
	private int outFieldCnt;

	/// <summary>
	/// 選手オブジェクト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("選手のオブジェクト")]
	private PositionCheckPlayerData[] playerObj;

	[SerializeField]
	[HeaderAttribute("ゲージリスト")]
	private TeamStatusParamGauge[] teamStatusParamGauge;

	[SerializeField]
	[HeaderAttribute("名前背景の色")]
	private Color[] nameBackColor;

	[Serializable]
	public struct PitchTypeParam
	{
		public tk2dSprite[] param;
		public GameObject none;
	}

	private const float PLAYER_CHANGE_MOVE_TIME = 0.25f;

	[SerializeField]
	[HeaderAttribute("選択枠")]
	private GameObject[] selectFrame;
	private int selectPlayerNo = -1;
	private bool isCanChangePlayer = true;


	public void OpenDialog(int _schoolNo, SchoolData.DataType _dataType)
	{
		schoolName.text = SchoolData.GetSchoolName(_schoolNo, SchoolData.SchoolNameType.NORMAL, _dataType);
		Open();
		ShowField(SchoolData.GetFormationNo(_schoolNo, _dataType), SchoolData.GetCharacters(_schoolNo, _dataType));
		ShowStatusParamGauge(SchoolData.GetTeamStatusData(_schoolNo, _dataType));
	}

	public void OpenDialog(int _playerNo)
	{
		SchoolData.SchoolTeamData schoolTeamData = SchoolData.GetCommonSchoolData(_playerNo);
		schoolName.text = schoolTeamData.schoolName;
		Open();
		ShowField(schoolTeamData.formationNo, schoolTeamData.characters);
		ShowStatusParamGauge(schoolTeamData.teamStatus);
	}

	private void ShowField(int _formationNo, SchoolData.CharacterData[] _charaData)
	{
		PlayerData[] formationPlayerData = FormationListManager.Instance.GetPlayerData(_formationNo);
		// Runs CHARACTER_NUMBER times, so playerObj, the formation data and _charaData each need
		// at least that many entries.
		for (int i = 0; i < (int)SchoolData.Define.CHARACTER_NUMBER; i++)
		{
			playerObj[i].playerTex.SetSprite(GameDataParams.PositionTypeTexName[(int)formationPlayerData[i].posType, 0]);
			// The name plate is the name text's parent. Its color is indexed by position type, so
			// nameBackColor needs an entry for every position type value used.
			playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[(int)formationPlayerData[i].posType];
			if (formationPlayerData[i].posType == GameDataParams.PositionType.OUT_FIELD)
			{
				// Outfield players use only the side of their x position: below 0.5 goes to
				// outFieldAnchor[0], otherwise to outFieldAnchor[1].
				if (formationPlayerData[i].pos.x < 0.5f)
				{
					playerObj[i].transform.SetLocalPositionX(outFieldAnchor[0].localPosition.x);
					playerObj[i].transform.SetLocalPositionY(outFieldAnchor[0].localPosition.y);
				}
				else
				{
					playerObj[i].transform.SetLocalPositionX(outFieldAnchor[1].localPosition.x);
					playerObj[i].transform.SetLocalPositionY(outFieldAnchor[1].localPosition.y);
				}
			}
			else
			{
				// Other players are interpolated between the two anchors, with y scaled by 2 so a
				// pos.y of 0.5 reaches the upper anchor. With anchors (0,0) and (100,200), pos
				// (0.25,0.25) lands at (25,100).
				playerObj[i].transform.SetLocalPositionX(fieldLowerLeftAnchor.localPosition.x + (fieldUpperRightAnchor.localPosition.x - fieldLowerLeftAnchor.localPosition.x) * formationPlayerData[i].pos.x);
				playerObj[i].transform.SetLocalPositionY(fieldLowerLeftAnchor.localPosition.y + (fieldUpperRightAnchor.localPosition.y - fieldLowerLeftAnchor.localPosition.y) * formationPlayerData[i].pos.y * 2f);
			}
			playerObj[i].nameText.text = _charaData[i].name;
			playerObj[i].uniformNumberText.text = _charaData[i].uniformNumber.ToString();
		}
	}

	private void ShowStatusParamGauge(SchoolData.TeamStatusData _teamStatusData)
	{
		for (int i = 0; i < teamStatusParamGauge.Length; i++)
		{
			// statusParams is indexed by gauge position, so it needs as many entries as there are
			// gauges.
			teamStatusParamGauge[i].SetGaugeData(i, _teamStatusData.statusParams[i]);
		}
	}



	public void ClickCloseBtn()
	{
		if (!IsBtnActive()) return;
		Close();
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
