using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Formations of eight players: slots 0 to 5 are the infield, 6 and 7 the outfield. Numbers 0 to 3
/// are the schools' starting formations and the gacha draws from 4 up. With no list set in the
/// scene, the built-in table below is used.
/// </summary>
public class FormationListManager : SingletonCustom<FormationListManager> {
	[Serializable]
	public class FormationData {
		public PlayerData[] playerData;
	}

	[SerializeField] private List<FormationData> formationList = new List<FormationData>();

	//既定フォーメーション 内野6人の(x, y)
	// y is a fraction of the whole court's depth from the team's end line (0.5 is the centre line). Players less
	// than 0.2 from the middle stand at y 0.33 or less, clear of the jump-ball spot before them (whoever walks
	// to that spot sidesteps anyone close ahead of it).
	private static readonly float[,] DEFAULT_POS = {
		{ 0.2f, 0.25f, 0.5f, 0.25f, 0.8f, 0.25f, 0.2f, 0.42f, 0.5f, 0.33f, 0.8f, 0.42f },
		{ 0.3f, 0.22f, 0.7f, 0.22f, 0.2f, 0.33f, 0.8f, 0.33f, 0.3f, 0.44f, 0.7f, 0.44f },
		{ 0.5f, 0.2f, 0.3f, 0.3f, 0.7f, 0.3f, 0.15f, 0.42f, 0.5f, 0.33f, 0.85f, 0.42f },
		{ 0.15f, 0.2f, 0.5f, 0.2f, 0.85f, 0.2f, 0.3f, 0.27f, 0.7f, 0.27f, 0.5f, 0.33f },
		{ 0.1f, 0.2f, 0.26f, 0.2f, 0.42f, 0.2f, 0.58f, 0.2f, 0.74f, 0.2f, 0.9f, 0.2f },
		{ 0.1f, 0.33f, 0.26f, 0.33f, 0.42f, 0.33f, 0.58f, 0.33f, 0.74f, 0.33f, 0.9f, 0.33f },
		{ 0.5f, 0.18f, 0.25f, 0.3f, 0.5f, 0.3f, 0.75f, 0.3f, 0.3f, 0.44f, 0.7f, 0.44f },
		{ 0.1f, 0.2f, 0.9f, 0.2f, 0.4f, 0.32f, 0.6f, 0.32f, 0.1f, 0.45f, 0.9f, 0.45f },
		{ 0.4f, 0.25f, 0.6f, 0.25f, 0.3f, 0.35f, 0.7f, 0.35f, 0.3f, 0.45f, 0.7f, 0.45f },
		{ 0.15f, 0.2f, 0.55f, 0.2f, 0.35f, 0.3f, 0.75f, 0.3f, 0.3f, 0.45f, 0.7f, 0.45f },
	};

	public int GetNum() {
		return GetList().Count;
	}

	public FormationData GetData(int _no) {
		return GetList()[_no];
	}

	public PlayerData[] GetPlayerData(int _formationNo) {
		return GetData(_formationNo).playerData;
	}

	public GameDataParams.PositionType GetPosType(int _formationNo, int _charaNo) {
		return GetPlayerData(_formationNo)[_charaNo].posType;
	}

	private List<FormationData> GetList() {
		if (formationList.Count == 0) {
			for (int i = 0; i < DEFAULT_POS.GetLength(0); i++) {
				FormationData data = new FormationData() { playerData = new PlayerData[(int)SchoolData.Define.CHARACTER_NUMBER] };
				for (int j = 0; j < data.playerData.Length; j++) {
					// Outfielders go left (x 0) and right (x 1).
					data.playerData[j] = j < 6
						? new PlayerData() { pos = new Vector2(DEFAULT_POS[i, j * 2], DEFAULT_POS[i, j * 2 + 1]), posType = GameDataParams.PositionType.IN_FIELD }
						: new PlayerData() { pos = new Vector2(j - 6, 1f), posType = GameDataParams.PositionType.OUT_FIELD };
				}
				formationList.Add(data);
			}
		}
		return formationList;
	}
}
