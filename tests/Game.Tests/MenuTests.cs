using System;
using TMPro;
using UnityEngine;
using Xunit;
using Mode = GameSaveData.MainGameMode;
using Scene = SceneManager.SceneType;

// Issue 9: title, help, game settings, event select, area select, debug.
public class MenuTests
{
	// The title scene and its login bonus dialog as prefabs, a quit dialog, then the boot.
	static SceneManager BootTitle()
	{
		Scene_Title title = MenuKit.Prefab<Scene_Title>("Scene_Title", null, ("animBtn", 3));
		MenuKit.Get<TutorialStartManager>(title, "tutorialStartManager").gameObject.SetActive(false);
		MenuKit.Prefab<LoginBonus>("LoginBonusDialog");
		AppQuitDialog quit = new GameObject("AppQuitDialog").AddComponent<AppQuitDialog>();
		MenuKit.Fill(quit);
		MenuKit.Get<GameObject>(quit, "dialogAnchor").SetActive(false);
		SceneManager sm = MenuKit.Boot();
		EngineLoop.Frame();
		return sm;
	}

	// A click leads to _scene; then back to the title.
	static void Leads(SceneManager _sm, Action _click, Scene _scene)
	{
		_click();
		Assert.True(_sm.CheckNextScene(_scene));
		MenuKit.Settle(_sm);
		Assert.True(_sm.CheckNowScene(_scene));
		MenuKit.Go(_sm, Scene.TITLE);
	}

	[Fact]
	public void Title_FirstStartTutorialPointsOnceMenuAfterLoginBonusOnTopLayer()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		SceneManager sm = BootTitle();
		Scene_Title title = MenuKit.Scene<Scene_Title>(sm);
		// First start-up: the pre-registration points and day 1's login bonus.
		Assert.Equal(2000 + 100, GameSaveData.GetHavePoint());
		LoginBonus bonus = UnityEngine.Object.FindObjectOfType<LoginBonus>();
		title.ClickSchoolEditBtn();
		Assert.True(sm.CheckNextScene(Scene.TITLE));
		MenuKit.Back();
		Assert.True(bonus == null);
		// The tutorial comes first: the menu stays shut and the tutorial panel opens.
		title.ClickSchoolEditBtn();
		Assert.True(sm.CheckNextScene(Scene.TITLE));
		EngineLoop.Run(3.5f);
		TutorialStartManager tutorial = MenuKit.Get<TutorialStartManager>(title, "tutorialStartManager");
		Assert.True(tutorial.gameObject.activeSelf);
		tutorial.ClickStartBtn();
		Assert.True(sm.CheckNextScene(Scene.TUTORIAL));
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.TUTORIAL));

		// The next day's start: no pre-registration points again, day 2's bonus.
		PlayerPrefs.SetString(LoginBonus.PREF_LOGIN_BONUS_DATE, DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		EngineLoop.Reset();
		sm = BootTitle();
		title = MenuKit.Scene<Scene_Title>(sm);
		Assert.Equal(2000 + 100 + 100, GameSaveData.GetHavePoint());
		title.ClickGachaBtn();
		Assert.True(sm.CheckNextScene(Scene.TITLE));
		UnityEngine.Object.FindObjectOfType<LoginBonus>().ClickCloseBtn();
		HouseAdManager.Instance.adObj.ClickClose();	// the start ad, if one showed
		Assert.True(MenuKit.Get<tk2dSprite>(title, "gachaIcon").gameObject.activeSelf);
		Assert.True(MenuKit.Get<tk2dSprite>(title, "miniGameIcon").gameObject.activeSelf);
		// A dialog on top shuts the menu.
		DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "?");
		title.ClickGachaBtn();
		Assert.True(sm.CheckNextScene(Scene.TITLE));
		DM.Instance.ClickButton(0);

		// Single play shows the play help the first time; the settings come after it closes.
		title.ClickSingleBtn();
		Assert.True(Scene_Help.Instance.IsOpen());
		EngineLoop.Run(0.6f);
		Leads(sm, () => { Scene_Help.Instance.CloseHelp(); EngineLoop.Run(0.6f); }, Scene.GAME_SETTING);
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.SINGLE));
		Leads(sm, title.ClickMultiBtn, Scene.GAME_SETTING);
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.MULTI));
		Leads(sm, title.ClickEventBtn, Scene.EVENT_SELECT);
		Leads(sm, title.ClickSchoolEditBtn, Scene.SCHOOL_EDIT_SELECT);
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.SCHOOL_EDIT));
		Leads(sm, title.ClickPleasureBtn, Scene.MINI_GAME);
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.MINI_GAME));
		// Spent points and a mini game just played hide the two icons.
		GameSaveData.ReduceHavePoint(2000);
		PlayerPrefs.SetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, DateTime.Now.ToBinary().ToString());
		Leads(sm, title.ClickGachaBtn, Scene.GACHA);
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.GACHA));
		Assert.False(MenuKit.Get<tk2dSprite>(title, "gachaIcon").gameObject.activeSelf);
		Assert.False(MenuKit.Get<tk2dSprite>(title, "miniGameIcon").gameObject.activeSelf);

		// Help, then the back key: first it closes the help, then it opens the quit dialog.
		title.ClickHelpBtn();
		EngineLoop.Run(0.6f);
		MenuKit.Back();
		EngineLoop.Run(0.6f);
		Assert.False(Scene_Help.Instance.IsOpen());
		MenuKit.Back();
		Assert.True(MenuKit.Get<GameObject>(UnityEngine.Object.FindObjectOfType<AppQuitDialog>(), "dialogAnchor").activeSelf);
	}
}
