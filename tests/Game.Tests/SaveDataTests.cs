using System.IO;
using UnityEngine;
using Xunit;
using Mode = GameSaveData.MainGameMode;
using Type = SchoolData.DataType;

public class SaveDataTests {
	static void Start() {
		EngineLoop.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "savedata_test.txt");
		PlayerPrefs.DeleteAll();
	}

	// Re-reads PlayerPrefs from its file, as a new start of the game would.
	static void Reload() {
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
	}

	[Fact]
	public void PointsAndHaveNumsAreKeptAcrossAReload() {
		Start();
		GameSaveData.AddHavePoint(1000);
		GameSaveData.ReduceHavePoint(300);
		GameSaveData.AddItemHaveNum(3, 1);
		GameSaveData.AddItemHaveNum(3, 1);
		GameSaveData.SetUniformHaveNum(50, 1);
		GameSaveData.AddUniformHaveNum(50, 2);
		GameSaveData.AddFormationHaveNum(5, 1);
		GameSaveData.AddHavePoint(50, true);
		Reload();
		Assert.Equal(750, GameSaveData.GetHavePoint());
		Assert.Equal(2, GameSaveData.GetItemHaveNum(3));
		Assert.Equal(3, GameSaveData.GetUniformHaveNum(50));
		Assert.Equal(1, GameSaveData.GetFormationHaveNum(5));
		Assert.Equal(0, GameSaveData.GetItemHaveNum(4));
		GameSaveData.ReduceHavePoint(5000);
		Assert.Equal(0, GameSaveData.GetHavePoint());
	}

	[Fact]
	public void MatchTimeAndSetsAreKeptPerMode() {
		Start();
		GameSaveData.SetSelectMainGameMode(Mode.SINGLE);
		GameSaveData.SetSelectMatchTimeIndex(2);
		GameSaveData.SetSelectSetNumIndex(1);
		GameSaveData.SetSelectMainGameMode(Mode.MULTI);
		GameSaveData.SetSelectMatchTimeIndex(0);
		GameSaveData.SetSelectSetNumIndex(0);
		Assert.Equal(2, GameSaveData.GetSelectMatchTimeNum());
		Assert.Equal(1, GameSaveData.GetSelectSetNum(false));
		GameSaveData.SetSelectMainGameMode(Mode.SINGLE);
		Assert.Equal(2, GameSaveData.GetSelectMatchTimeNum(true));
		Assert.Equal(5, GameSaveData.GetSelectMatchTimeNum());
		Assert.Equal(1, GameSaveData.GetSelectSetNum(true));
		Assert.Equal(3, GameSaveData.GetSelectSetNum());
		GameSaveData.SetCpuStrength(GameDataParams.AiStrength.VERY_STRONG, true);
		Assert.Equal(4, GameSaveData.GetCpuStrength());
	}

	[Fact]
	public void SchoolEditItemIsOneValueUnderTwoNames() {
		Start();
		GameSaveData.SetSchoolEditSelectItemData(7);
		Assert.Equal(7, GameSaveData.GetSchoolEditSelectItemNo());
	}

	[Fact]
	public void EditedSchoolIsSavedAndReadBack() {
		Start();
		SchoolData.SetSchoolName(1, "ほしぞら学園", Type.OWN);
		SchoolData.SetCharacterData(1, 2, "カイ", 10, 4, Type.OWN);
		SchoolData.SetTeamStatusParams(1, new int[] { 7, 2, 5, 6 }, Type.OWN);
		PlayerPrefs.Save();
		Reload();
		Assert.Equal("ほしぞら", SchoolData.GetSchoolName(1, SchoolData.SchoolNameType.INPUT_NAME, Type.OWN));
		Assert.Equal("学園", SchoolData.GetSchoolName(1, SchoolData.SchoolNameType.SCHOOL_TYPE, Type.OWN));
		Assert.Equal("カイ", SchoolData.GetCharacterName(1, 2, Type.OWN));
		Assert.Equal(10, SchoolData.GetCharacterUniformNumber(1, 2, Type.OWN));
		Assert.Equal(4, SchoolData.GetCharacterItemNo(1, 2, Type.OWN));
		Assert.Equal(new int[] { 7, 2, 5, 6 }, SchoolData.GetTeamStatusData(1, Type.OWN).statusParams);
		Assert.NotEqual("カイ", SchoolData.GetCharacterName(0, 2, Type.OWN));
	}

	[Fact]
	public void CommonAccessorsPickEachTeamsSchool() {
		Start();
		SchoolData.SetSelectSchoolNo(0, 2, false);
		SchoolData.SetSelectSchoolNo(1, 3, false);
		SchoolData.SetSchoolName(2, "いずみ高校", Type.OWN);
		SchoolData.SetSchoolName(0, "あいて学院", Type.BATTLE_OPPONENT);
		GameSaveData.SetTeamStatus(new int[] { 9, 1, 1, 1 }, -1, false);
		foreach (Mode mode in new[] { Mode.SINGLE, Mode.MULTI }) {
			GameSaveData.SetSelectMainGameMode(mode);
			Assert.Equal("いずみ高校", SchoolData.GetCommonSchoolName(0));
			Assert.Equal(SchoolData.GetSchoolName(3, SchoolData.SchoolNameType.NORMAL, Type.OWN), SchoolData.GetCommonSchoolName(1));
			Assert.Equal(SchoolData.GetFormationNo(3, Type.OWN), SchoolData.GetCommonFormationNo(1));
		}
		// Single play: the player's team uses the team status screen's values, the CPU its school's.
		Assert.Equal(9, SchoolData.GetCommonCharaStatus(0, 0, Mode.SINGLE).offense);
		Assert.Equal(3, SchoolData.GetCommonCharaStatus(1, 0, Mode.SINGLE).offense);
		// Tournament: the entered school against the battle opponent.
		SchoolData.SetSchoolData(2, Type.OWN, 0, Type.TOURNAMENT_OWN);
		Assert.Equal("いずみ高校", SchoolData.GetCommonSchoolName(0, false, Mode.TOURNAMENT));
		Assert.Equal("あいて学院", SchoolData.GetCommonSchoolName(1, false, Mode.TOURNAMENT));
		Assert.False(SchoolData.IsUseTournament(2, Type.OWN));
		GameSaveData.SetTournamentBattleResult(2, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);
		Assert.True(SchoolData.IsUseTournament(2, Type.OWN));
	}

	[Fact]
	public void CataloguesAnswerTheScreens() {
		Start();
		GameObject obj = new GameObject("Lists");
		ItemListManager items = obj.AddComponent<ItemListManager>();
		FormationListManager formations = obj.AddComponent<FormationListManager>();
		StageListManager stages = obj.AddComponent<StageListManager>();
		BallListManager balls = obj.AddComponent<BallListManager>();
		// Every rarity gives the gacha a pool of at least two items.
		foreach (GameDataParams.Rarity r in System.Enum.GetValues(typeof(GameDataParams.Rarity))) {
			int n = 0;
			for (int i = 0; i < items.GetNum(); i++) {
				if (items.GetData(i).rarity == r && !GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(i)) n++;
			}
			Assert.True(n >= 2);
		}
		Assert.NotNull(items.InstantiateObj(5, Vector3.zero, Quaternion.identity));
		Assert.True(formations.GetNum() > 4 + GameDataParams.FORMATION_UNLOCK_DESC.Count + GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.Count);
		Assert.Equal(8, formations.GetPlayerData(1).Length);
		Assert.Equal(GameDataParams.PositionType.IN_FIELD, formations.GetPosType(1, 5));
		Assert.Equal(GameDataParams.PositionType.OUT_FIELD, formations.GetPosType(1, 6));
		Assert.Equal(17, stages.GetStageNum());
		Assert.NotNull(stages.InstantiateObj<GameObject>(3, Vector3.zero, Quaternion.identity).GetComponent<StageData>());
		Assert.Equal("はやい", GameDataParams.BALL_SPEED_TYPE_NAME[balls.GetSpeed(2)]);
		Assert.NotNull(balls.GetMaterial(0));
		GameSaveData.SetSelectBallNo((int)Mode.SINGLE, 2, false);
		Assert.Equal(1.1f, GameSaveData.GetSelectBallSpeedMag((int)Mode.SINGLE), 3);
	}
}
