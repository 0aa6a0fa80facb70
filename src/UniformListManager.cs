/*
 * Holds uniform materials, hair and face assets, and per-gender color types in serialized lists
 * indexed by uniform number, and answers lookups as a singleton. Start sorts every uniform number
 * into ten color buckets per gender, which GetMyUniformColorArray reads, so Start must run first.
 * Out-of-range numbers passed to the getters are logged and replaced by 0. A tournament opponent's
 * uniform is rerolled when its color type matches the player's, and GetSelectuniformOrder builds
 * and caches a selection order that can include inserted numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformListManager : SingletonCustom<UniformListManager> {
	#region ユニフォーム番号区分表
	/// <summary>
	/// 0: 白
	/// 1: 黒
	/// 2: 赤
	/// 3: 青
	/// 4: 緑
	/// 5: 黄
	/// 6: ピンク
	/// 7: オレンジ
	/// 8: グレー
	/// 9: 紫
	/// </summary>
	#endregion

	[SerializeField] public List<Material> materialsList;
	/// <summary>
	/// This list is indexed in parallel with materialsList. GetMaterial checks the uniform number
	/// against materialsList but reads this list for girls, so this list needs at least as many
	/// entries.
	/// </summary>
	[SerializeField] public List<Material> materialsGirlList;
	[SerializeField] public List<int> modelList;
	[SerializeField] public List<Material> hairMaterialsList;
	/// <summary>
	/// Holds the color type for each uniform number, 0 to 9 as in the table above;
	/// colorTypeFemaleList holds the same values for gender 1.
	/// </summary>
	[SerializeField] public List<int> colorTypeList;
	[SerializeField] public List<int> colorTypeFemaleList;
	[SerializeField] public Mesh boyFaceMesh;
	[SerializeField] public Mesh girlFaceMesh;
	[SerializeField] public Mesh boyFaceMeshNoneOutLine;
	[SerializeField] public Mesh girlFaceMeshNoneOutLine;
	[SerializeField] public Material girlFaceMaterial;
	[SerializeField] public Material outLineMat;
    
    /// <summary>
    /// Each bucket holds two lists, index 0 for gender 0 and index 1 for gender 1, and Start fills
    /// them.
    /// </summary>
    public List<int>[] whiteColorNo = new List<int>[] { new List<int>(), new List<int>() };//白
	public List<int>[] blackColorNo = new List<int>[] { new List<int>(), new List<int>() };//黒
	public List<int>[] redColorNo = new List<int>[] { new List<int>(), new List<int>() };//赤
	public List<int>[] blueColorNo = new List<int>[] { new List<int>(), new List<int>() };//青
	public List<int>[] greenColorNo = new List<int>[] { new List<int>(), new List<int>() };//緑
	public List<int>[] yellowColorNo = new List<int>[] { new List<int>(), new List<int>() };//黄
	public List<int>[] pinkColorNo = new List<int>[] { new List<int>(), new List<int>() };//ピンク
	public List<int>[] orangeColorNo = new List<int>[] { new List<int>(), new List<int>() };//オレンジ
	public List<int>[] grayColorNo = new List<int>[] { new List<int>(), new List<int>() };//グレー
	public List<int>[] purpleColorNo = new List<int>[] { new List<int>(), new List<int>() };//紫

	/// <summary>
	/// These uniform numbers have no hair material, so CharaUniform puts the body material in both
	/// slots for them.
	/// </summary>
	private List<int> noneHairList = new List<int>() {
		26, 27, 28, 29, 30, 31, 34, 35, 36, 37, 38, 39, // ナーサリー
	};

	/// <summary>
	/// Names a uniform number after which the insertNo values are placed in the selection order.
	/// </summary>
	public struct OrderInsertData {
		public int orderNo;
		public int[] insertNo;
		public OrderInsertData(int _orderNo, int[] _insertNo) {
			orderNo = _orderNo;
			insertNo = _insertNo;
		}
	}

	/// <summary>
	/// Because insertNo is empty, this entry leaves the order unchanged.
	/// </summary>
	private List<OrderInsertData> selectUniformOrderInsertData = new List<OrderInsertData>() {
		new OrderInsertData(37, new int[] {}),		//フランスイングランド色かぶりしないように数合わせ
	};

	private int[] selectUniformOrder;
	private List<int> selectUniformOrderTemp = new List<int>();

	private void Start() {
		// GetNum bounds this loop, so a color list shorter than materialsList makes GetColorTypeNo
		// log an error and use the type of uniform 0.
		for (int i = 0; i < GetNum(); i++) {
			for (int j = 0; j < 2; j++) {
				switch (GetColorTypeNo(i, j)) {
				case 0:
					whiteColorNo[j].Add(i);
					break;
				case 1:
					blackColorNo[j].Add(i);
					break;
				case 2:
					redColorNo[j].Add(i);
					break;
				case 3:
					blueColorNo[j].Add(i);
					break;
				case 4:
					greenColorNo[j].Add(i);
					break;
				case 5:
					yellowColorNo[j].Add(i);
					break;
				case 6:
					pinkColorNo[j].Add(i);
					break;
				case 7:
					orangeColorNo[j].Add(i);
					break;
				case 8:
					grayColorNo[j].Add(i);
					break;
				case 9:
					purpleColorNo[j].Add(i);
					break;
				// Color types outside 0 to 9 fall into the white bucket.
				default:
					whiteColorNo[j].Add(i);
					break;
				}
			}
		}
	}

	public Material GetMaterial(int _no, bool _isGirl = false) {
		// With 40 materials, for example, number 45 logs an error and returns material 0.
		if (_no >= GetNum()) {
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}
		if (_isGirl) {
			return materialsGirlList[_no];
		}
		return materialsList[_no];
	}

	public Material GetHairMaterial(int _no = 0) {
		if (_no >= hairMaterialsList.Count) {
			Debug.LogError("髪マテリアル番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return hairMaterialsList[_no];
	}

	//色区分判定
	public int GetColorTypeNo(int _uniformNo, int _genderNo) {
		if (_genderNo == 0) {               //男性
			if (_uniformNo >= colorTypeList.Count) {
				Debug.LogError("ユニフォーム番号が存在しません！ --> " + _uniformNo);
				_uniformNo = 0;
			}
			return colorTypeList[_uniformNo];
		}
		else {                              //女性
			if (_uniformNo >= colorTypeFemaleList.Count) {
				Debug.LogError("ユニフォーム番号が存在しません！ --> " + _uniformNo);
				_uniformNo = 0;
			}
			return colorTypeFemaleList[_uniformNo];
		}
	}

	//ユニフォームのMaxを返す
	public int GetNum() {
		return materialsList.Count;
	}

	//ユニフォーム番号、性別番号から重なっているか
	public bool CheckOverlapColor(int _uniformNo1, int _uniformNo2, int _genderNo1, int _genderNo2) {
		return GetColorTypeNo(_uniformNo1, _genderNo1) == GetColorTypeNo(_uniformNo2, _genderNo2);
	}

	//髪なしユニフォーム
	public bool CheckNoneHair(int _no) {
		return noneHairList.Contains(_no);
	}

	#region 1VS1の相手のユニフォームと重なった場合に見た目が被らない色の中から取得
	public void ChangeEnemyUniformTournament() {
		if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) {
			return;
		}
		// Nothing changes unless side 0 and side 1 of the common data share a color type.
		if (!CheckOverlapColor(SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.NONE), SchoolData.GetCommonUniformNo(1, GameSaveData.MainGameMode.NONE), SchoolData.GetCommonGenderNo(0, GameSaveData.MainGameMode.NONE), SchoolData.GetCommonGenderNo(1, GameSaveData.MainGameMode.NONE))) {
			return;
		}
		int opponentUniformNo;
		do {
			// Integer Random.Range excludes its upper bound, so picks run from 0 to GetNum()-1. A
			// pick is rejected if it shares side 0's color type, equals side 0's number, or is a
			// key in any of the three unlock tables, so at least one number must pass or the loop
			// never ends.
			opponentUniformNo = Random.Range(0, GetNum());
		} while (CheckOverlapColor(SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.NONE), opponentUniformNo, SchoolData.GetCommonGenderNo(0, GameSaveData.MainGameMode.NONE), SchoolData.GetCommonGenderNo(1, GameSaveData.MainGameMode.NONE)) || opponentUniformNo == SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.NONE) || GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(opponentUniformNo) || GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(opponentUniformNo) || GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(opponentUniformNo));
		// The accepted number is written as the BATTLE_OPPONENT uniform at index 0.
		SchoolData.SetUniformNo(0, opponentUniformNo, SchoolData.DataType.BATTLE_OPPONENT, true);
		Debug.Log("ユニフォームの色かぶり 相手のユニフォーム変更");
	}
	#endregion

	//ユニフォーム番号、性別番号から自分のユニフォーム色の番号を返す
	public int[] GetMyUniformColorArray(int _no, int _genderNo) {
		// Scans the buckets for the given gender in color order and returns, as a new array, every
		// uniform number that shares _no's color. A number found in no bucket gets the white
		// bucket.
		for (int i = 0; i < 10; i++) {
			switch (i) {
			case 0://白
				if (whiteColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(whiteColorNo[_genderNo]).ToArray();
				}
				break;
			case 1://黒
				if (blackColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(blackColorNo[_genderNo]).ToArray();
				}
				break;
			case 2://赤
				if (redColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(redColorNo[_genderNo]).ToArray();
				}
				break;
			case 3://青
				if (blueColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(blueColorNo[_genderNo]).ToArray();
				}
				break;
			case 4://緑
				if (greenColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(greenColorNo[_genderNo]).ToArray();
				}
				break;
			case 5://黄
				if (yellowColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(yellowColorNo[_genderNo]).ToArray();
				}
				break;
			case 6://ピンク
				if (pinkColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(pinkColorNo[_genderNo]).ToArray();
				}
				break;
			case 7://オレンジ
				if (orangeColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(orangeColorNo[_genderNo]).ToArray();
				}
				break;
			case 8://グレー
				if (grayColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(grayColorNo[_genderNo]).ToArray();
				}
				break;
			case 9://紫
				if (purpleColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(purpleColorNo[_genderNo]).ToArray();
				}
				break;
			default:
				if (whiteColorNo[_genderNo].Contains(_no)) {
					return DeepCopyHelper.DeepCopy(whiteColorNo[_genderNo]).ToArray();
				}
				break;
			}
		}
		return DeepCopyHelper.DeepCopy(whiteColorNo[_genderNo]).ToArray();
	}

	#region ユニフォームの選択順
	public int[] GetSelectuniformOrder() {
		// The order is built on the first call after materialsList is filled, then cached and
		// returned as the same array each time.
		if (selectUniformOrder == null || selectUniformOrder.Length == 0) {
			selectUniformOrder = new int[materialsList.Count];
			for (int i = 0; i < materialsList.Count; i++) {
				selectUniformOrderTemp.Add(i);
			}
			int insertDataNo = -1;
            for (int i = 0; i < selectUniformOrder.Length; i++) {
				// Numbers are taken from the front of the temp list. After a number that has an
				// insert entry, its insertNo values take the next slots and are removed from the
				// temp list so they are not placed twice. An entry (37, {40}) would give 36, 37,
				// 40, 38, 39, 41.
				selectUniformOrder[i] = selectUniformOrderTemp[0];
				selectUniformOrderTemp.RemoveAt(0);
				insertDataNo = CheckOrderInsertData(selectUniformOrder[i]);
				if (insertDataNo >= 0) {        //挿入
					for (int j = 0; j < selectUniformOrderInsertData[insertDataNo].insertNo.Length; j++) {
						// Advancing i here also makes the outer loop skip the slots just filled.
						i++;
						selectUniformOrder[i] = selectUniformOrderInsertData[insertDataNo].insertNo[j];
						selectUniformOrderTemp.Remove(selectUniformOrderInsertData[insertDataNo].insertNo[j]);
					}
				}
			}
		}
		return selectUniformOrder;
	}
	#endregion

	#region メッシュ返し
	public Mesh GetBoyFaceMesh() {
		return boyFaceMesh;
	}
	public Mesh GetGirlFaceMesh() {
		return girlFaceMesh;
	}
	public Mesh GetBoyFaceMeshNoneOutLine() {
		return boyFaceMeshNoneOutLine;
	}
	public Mesh GetGirlFaceMeshNoneOutLine() {
		return girlFaceMeshNoneOutLine;
	}
	public Material GetGirlFaceMaterial() {
		return girlFaceMaterial;
	}
	#endregion

	#region OutLineマテリアル
	public Material GetOutLineMat() {
		return outLineMat;
	}
	#endregion

	#region 挿入データからインデックスを返す
	/// <summary>
	/// Returns the index of the first entry that names _orderNo, or -1 when no entry does.
	/// </summary>
	private int CheckOrderInsertData(int _orderNo) {
		for (int i = 0; i < selectUniformOrderInsertData.Count; i++) {
			if (selectUniformOrderInsertData[i].orderNo == _orderNo) {
				return i;
			}
		}
		return -1;
	}
	#endregion
}
