/*
 * One entry in a school list. It shows a school's name, a uniformed character model and which of
 * three participation markers apply. Its frame and select button are wired to caller callbacks
 * that receive the school number. SetData refreshes the display and then replaces both click
 * handlers, and OnEnable labels the select button according to whether school edit mode is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SchoolSelectBtn : MonoBehaviour {
	/// <summary>
	/// Receives the school number the button was set up with.
	/// </summary>
	public delegate void ButtonCallBack(int _no);

	/// <summary>
	/// ボタンのフレーム
	/// </summary>
	[SerializeField]
	[HeaderAttribute("フレーム")]
	private tk2dButtonController frame;
	private int buttonNo;

	/// <summary>
	/// 学校名テキスト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("学校名")]
	private TextMeshPro schoolName;

	/// <summary>
	/// 体操着
	/// </summary>
	[SerializeField]
	[HeaderAttribute("キャラアンカー")]
	private Transform charaAnchor;
	/// <summary>
	/// Created on the first ChangeCharaMaterial call and reused afterwards.
	/// </summary>
	private CharaUniform charaUniform;
	private Mesh tempMaleMesh;

	/// <summary>
	/// 参加中表示オブジェクト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("参加中表示")]
	private GameObject[] joinObj;


	/// <summary>
	/// 選択ボタン
	/// </summary>
	[SerializeField]
	[HeaderAttribute("選択ボタン")]
	private tk2dButtonController selectBtn;

	/// <summary>
	/// 選択ボタンのテキスト
	/// </summary>
	[SerializeField]
	[HeaderAttribute("選択ボタン文字")]
	private TextMeshPro selectBtnText;



	private void OnEnable()
	{
		if(selectBtnText != null)
		{
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
			{
				selectBtnText.text = "編成";
			}
			else
			{
				selectBtnText.text = "選択";
			}
		}
	}

	public void SetData(int _no, ButtonCallBack _selectBtnCallBack, ButtonCallBack _detailsBtnCallBack, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
	{
		UpdateData(_no, _unlock, _isUseNationalExpedition, isUseTournament);
		if(frame != null)
		{
			// Removing before adding keeps a single handler when the button is reused for another
			// school. The lambda captures _no, so clicks report the number given here.
			frame.RemoveClickEvent();
			frame.AddClickEvent(() => {_detailsBtnCallBack(_no);});
		}
		if(selectBtn != null) 
		{
			selectBtn.RemoveClickEvent();
			selectBtn.AddClickEvent(() => _selectBtnCallBack(_no));
		}
	}

	private void UpdateData(int _no, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
	{
		buttonNo = _no;
		
		ChangeCharaMaterial(SchoolData.GetUniformNo(buttonNo, SchoolData.DataType.OWN), (SchoolData.GetGenderType(buttonNo, SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE));

		schoolName.text = SchoolData.GetSchoolName(buttonNo, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);
		for(int index = 0; index < joinObj.Length; index++)
		{
			joinObj[index].SetActive(false);
		}
		// Both flags show joinObj[2], expedition alone shows [0] and tournament alone shows [1].
		// Everything is hidden first, so neither flag shows nothing.
		if(_isUseNationalExpedition && isUseTournament)
		{
			joinObj[2].SetActive(true);
		}
		else if(_isUseNationalExpedition)
		{
			joinObj[0].SetActive(true);
		}
		else if(isUseTournament)
		{
			joinObj[1].SetActive(true);
		}
	}

	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		if(charaUniform == null)
		{
			// Loads the prefab from Resources and instantiates it under charaAnchor at the
			// anchor's position. Local scale is then forced to 1.
			charaUniform = GameObject.Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), charaAnchor.position, Quaternion.identity, charaAnchor).GetComponent<CharaUniform>();
			charaUniform.transform.SetLocalScale(1f, 1f, 1f);
		}
		charaUniform.SetUniform(_uniformNo, _isFemale);
	}

	public bool IsUnlock()
	{
		// Returns true for every school.
		return (true);
	}
}
