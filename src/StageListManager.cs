using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stages by area number. With no list set in the scene, 17 stages are used (FieldManager's camera
/// tables hold one entry per stage), each the prefab Resources loads as "Stage_" + number.
/// </summary>
public class StageListManager : SingletonCustom<StageListManager> {
	[SerializeField] private List<StageData> stageList = new List<StageData>();

	private const int DEFAULT_STAGE_NUM = 17;

	public int GetStageNum() {
		return GetList().Count;
	}

	public StageData GetStageData(int _no) {
		return GetList()[_no];
	}

	public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot) where T : Object {
		return Instantiate(GetStageData(_no).gameObject, _pos, _rot, null) as T;
	}

	private List<StageData> GetList() {
		if (stageList.Count == 0) {
			for (int i = 0; i < DEFAULT_STAGE_NUM; i++) {
				stageList.Add(Resources.Load<StageData>("Stage_" + i));
			}
		}
		return stageList;
	}
}
