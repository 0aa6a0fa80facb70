/*
 * Drives the game-settings screen, where the player picks match time, set count, CPU strength and
 * ball, storing each choice in both GameSaveData and PlayerPrefs. OnEnable starts the menu music
 * and ads, registers this screen as the current layer, and rebuilds every row from saved data
 * before laying the dialog out for the current game mode. Every public Click handler first checks
 * IsActive, so input is ignored while another layer sits on top. CPU strength works in two steps:
 * a pending pick held in newNo is saved only when the decide button is pressed.
 */
using System;
using UnityEngine;
using TMPro;

public class Scene_GameSetting : MonoBehaviour {
	[SerializeField][HeaderAttribute("見出し")]private Transform headLine;
	[SerializeField][HeaderAttribute( "背景ダイアログ" )]private tk2dSlicedController backDialog;
	[SerializeField][HeaderAttribute( "時間設定" )]private Transform timsSetting;
	[SerializeField][HeaderAttribute( "セット設定" )]private Transform setSetting;
	[SerializeField][HeaderAttribute( "CPUの強さ設定" )]private Transform cpuStrengthSetting;
	[SerializeField][HeaderAttribute( "ボール設定" )]private Transform ballSetting;
	/// <summary>
	/// Only its size.y is read: it is the height removed from the dialog when the CPU-strength row
	/// is hidden.
	/// </summary>
	[SerializeField][HeaderAttribute( "レイアウトオフセット" )]private BoxCollider layoutOffset;
	[SerializeField][HeaderAttribute( "ダイアログサイズ" )]private float backDialogSize = 915f;

	[SerializeField][HeaderAttribute( "時間ボタンリスト" )]private tk2dButtonController[] timeBtnList;
	/// <summary>
	/// Opaque yellow for the selected button's label; every other label is reset to white.
	/// </summary>
	private readonly Color selectColor = new Color32( 255,255,0,255 );
	[SerializeField][HeaderAttribute( "時間ボタンフレーム" )]private Transform timeBtnFrame;
	/// <summary>
	/// The numeric main game mode is appended to this key, so each mode keeps its own time choice.
	/// </summary>
	private const string	PREF_TIME_SETTING = "PREF_TIME_SETTING";		//時間設定保存

	[SerializeField][HeaderAttribute( "セットボタンリスト" )]private tk2dButtonController[] setBtnList;
	[SerializeField][HeaderAttribute( "セットボタンフレーム" )]private Transform setBtnFrame;
	/// <summary>
	/// Also suffixed with the game mode, giving one saved set count per mode.
	/// </summary>
	private const string	PREF_SET_SETTING	= "PREF_SET_SETTING";		//セット設定保存

	[SerializeField][HeaderAttribute( "敵の強さダイアログ" )]private GameObject enemyPowerDialog;										// 敵の強さダイアログ
	[SerializeField][HeaderAttribute( "現在設定テキスト" )]private TextMeshPro settingText;

	[SerializeField][HeaderAttribute( "強さボタンスプライト" )]private tk2dSlicedSprite enemyPowerBtnSprite;							//強さボタンスプライト
	[SerializeField][HeaderAttribute( "強さセレクト枠" )]private GameObject powerSelectFrame;											//強さセレクト枠
	[SerializeField][HeaderAttribute( "強さボタン" )]private GameObject[] powerButton;

	[SerializeField][HeaderAttribute( "強さボタンTextMeshPro" )]private TextMeshPro[] enemyPowerBtnTextMeshPro = new TextMeshPro[5]; //強さボタンテキスト
	/// <summary>
	/// oldNo holds the strength loaded by InitEnemyPowerButton and newNo the pick made inside the
	/// dialog; ClickEnemyPowerDecideBtn saves only when they differ.
	/// </summary>
	private int oldNo;
	private int newNo;
	/// <summary>
	/// Not suffixed with the mode, since strength is only read and written in single mode.
	/// </summary>
	private const string PREF_SINGLE_ENEMY_STRENGTH = "PREF_SINGLE_ENEMY_STRENGTH";			//シングルプレイ敵の強さ保存

	[SerializeField][HeaderAttribute( "ボールスピード" )]private TextMeshPro ballSpeed;
	[SerializeField][HeaderAttribute( "ボールレンダラ" )]private MeshRenderer ballRenderer;
	[SerializeField][HeaderAttribute( "ボールアウトライン幅" )]private float ballOutLineWidth = 1400f;
	[SerializeField][HeaderAttribute( "ボールサムネイル" )]private tk2dSprite ballThumbnail;
	/// <summary>
	/// The ball's texture number is appended to this prefix to build the thumbnail sprite name.
	/// </summary>
	private string ballTexNameBase = "Thumbnail_Ball_";


	private void OnEnable(){
		// BGMを流す
		if ( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU ) ) {
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, true, 0.0f, 0.75f, 1.0f, 0 );
		}
		// Registers LayerEnd as the top layer's close callback, which makes IsActive true and
		// sends a layer close back to the title scene.
		OpenLayer();
		AdManager.Instance.ShowFullScreen( 0 );
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
		InitTimeSetting();
		InitSetSetting();
		InitEnemyPowerButton();
		InitBallSetting();
		InitLayout();
    }


	//レイヤーの最後に呼ぶコールバック
	private void LayerEnd( SceneManager.LayerCloseType _closeType ) {
		ReturnScene();
	}

	//シーン戻る
	private void ReturnScene() {
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
	}

	//レイヤー開始
	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	//現在選択中のレイヤーか？
	private bool IsActive() {
		// Delegate equality holds only when the top layer's callback is this instance's LayerEnd,
		// so any layer opened above this one disables all the Click handlers.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	// レイアウト初期化
	private void InitLayout(){
		// Single mode uses the full dialog with every row at its authored position and the CPU row
		// shown.
		if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
            backDialog.DimensionsY = backDialogSize;
			headLine.SetLocalPositionY( 0f );
			timsSetting.SetLocalPositionY( 0f );
			setSetting.SetLocalPositionY( 0f );
			cpuStrengthSetting.SetLocalPositionY( 0f );
			ballSetting.SetLocalPositionY( 0f );
			cpuStrengthSetting.gameObject.SetActive( true );
		}else{
            // With the CPU row hidden, the dialog shrinks by the offset height while the upper
            // rows move down and the ball row moves up by half of it; for example a 200-unit
            // offset gives 715 height, rows at -100 and the ball row at +100.
            backDialog.DimensionsY = backDialogSize - layoutOffset.size.y;
			headLine.SetLocalPositionY( -layoutOffset.size.y * 0.5f );
			timsSetting.SetLocalPositionY( -layoutOffset.size.y * 0.5f);
			setSetting.SetLocalPositionY( -layoutOffset.size.y * 0.5f);
			cpuStrengthSetting.gameObject.SetActive( false );
			ballSetting.SetLocalPositionY( layoutOffset.size.y * 0.5f );
		}
	}



	// 時間設定ボタンクリック
	public void ClickMatchTimeBtn( int _no ){
		if( !IsActive() ){
			return;
		}
		// _no must be a valid index into timeBtnList; it is also saved as the time index.
		SelectTime( _no );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	// セット設定ボタンクリック
	public void ClickSetBtn( int _no ){
		if( !IsActive() ){
			return;
		}

		SelectSet( _no );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	// 敵の強さボタンクリック
	public void ClickEnemyPowerBtn(){
		if( !IsActive() ){
			return;
		}

		string nowPower = string.Empty;

		// Only values 0 to 4 update the label; any other value leaves the previous text in place.
		switch( GameSaveData.GetCpuStrength() ) {
			case 0:settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + System.Environment.NewLine + "設定されています";nowPower = "とても弱い";break;
			case 1:settingText.text = "現在は「<color=#FFFF00>弱い</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "弱い"    ;break;
			case 2:settingText.text = "現在は「<color=#FFFF00>普通</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "普通"    ;break;
			case 3:settingText.text = "現在は「<color=#FFFF00>強い</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "強い"    ;break;
			case 4:settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + System.Environment.NewLine + "設定されています";nowPower = "とても強い";break;
		}

		// The frame goes to the saved strength, not to a pending pick, so reopening the dialog
		// shows what is actually stored.
		powerSelectFrame.transform.parent = powerButton[GameSaveData.GetCpuStrength()].transform;
		powerSelectFrame.transform.SetLocalPositionY( 0 );
		powerSelectFrame.transform.localScale = Vector3.one;


		// A second press while the dialog is open acts as cancel: InitEnemyPowerButton reloads the
		// saved strength, resets the pending pick and hides the dialog.
		if( enemyPowerDialog.activeSelf ){
			InitEnemyPowerButton();
		}else{
			enemyPowerDialog.SetActive( true );
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	// ボール選択ボタンクリック
	public void ClickBallSelectBtn(){
		if( !IsActive() ){
			return;
		}

		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.BALL_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}


	// 戻るボタンクリック
	public void ClickTitleBtn(){
		if( !IsActive() ){
			return;
		}
		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickTeamSelectBtn(){
		if( !IsActive() ){
			return;
		}
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	// 時間設定初期化
	private void InitTimeSetting(){
		// The saved index for the current mode (0 when none is stored) is pushed into GameSaveData
		// first, and the value GameSaveData then reports is passed to SelectTime with _init set so
		// nothing is written back.
		GameSaveData.SetSelectMatchTimeIndex( PlayerPrefs.GetInt ( PREF_TIME_SETTING + ( int )GameSaveData.GetSelectMainGameMode() ) );
		SelectTime( GameSaveData.GetSelectMatchTimeNum( true ), true );
	}

	// 時間設定選択
	private void SelectTime( int _no, bool _init = false ){
		GameSaveData.SetSelectMatchTimeIndex( _no );
		// On init the value has just come from PlayerPrefs, so the write is skipped.
		if(!_init){ PlayerPrefs.SetInt( PREF_TIME_SETTING + ( int )GameSaveData.GetSelectMainGameMode(), _no ); }

		// All labels are cleared first so exactly one button ends up highlighted.
		for( int i = 0; i < timeBtnList.Length; i++ ){
			timeBtnList[i].text.color = ColorPalet.white;
		}

		// The frame is moved under the chosen button and centred on it in x and y, keeping its own
		// z.
		timeBtnFrame.parent		 = timeBtnList[_no].transform;
		timeBtnFrame.SetLocalPosition( 0.0f, 0.0f, timeBtnFrame.localPosition.z );
		timeBtnList[_no].text.color = selectColor;
	}

	// セット設定初期化
	private void InitSetSetting(){
		// Same flow as InitTimeSetting, using the set-count key for the current mode.
		GameSaveData.SetSelectSetNumIndex( PlayerPrefs.GetInt ( PREF_SET_SETTING + ( int )GameSaveData.GetSelectMainGameMode() ) );
		SelectSet( GameSaveData.GetSelectSetNum( true ), true );
	}

	// 設定設定選択
	private void SelectSet( int _no, bool _init = false ){
		GameSaveData.SetSelectSetNumIndex( _no );
		if(!_init){ PlayerPrefs.SetInt( PREF_SET_SETTING + ( int )GameSaveData.GetSelectMainGameMode(), _no ); }

		for( int i = 0; i < setBtnList.Length; i++ ){
			setBtnList[i].text.color = ColorPalet.white;
		}
		setBtnFrame.parent		 = setBtnList[_no].transform;
		setBtnFrame.SetLocalPosition( 0.0f, 0.0f, setBtnFrame.localPosition.z );
		setBtnList[_no].text.color = selectColor;

		Debug.Log( "セット数設定 : " + _no );
	}

	// 敵強さボタン初期化
	private void InitEnemyPowerButton(){

		// Outside single mode the strength row is hidden, so nothing is loaded and the dialog's
		// active state is left unchanged.
		if( !GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			return;
		}

		// Defaults to 1 when no strength has been saved yet.
		int strength = PlayerPrefs.GetInt ( PREF_SINGLE_ENEMY_STRENGTH, 1 );

		GameSaveData.SetCpuStrength( strength, true );
		// Setting both to the same value means pressing decide without picking a new strength
		// saves nothing.
		oldNo = newNo = strength;
		switch( strength ) {
			case 0:enemyPowerBtnSprite.SetSprite( "underlay59" );break;		// とても弱い
			case 1:enemyPowerBtnSprite.SetSprite( "underlay60" );break;		// 弱い
			case 2:enemyPowerBtnSprite.SetSprite( "underlay61" );break;		// 普通
			case 3:enemyPowerBtnSprite.SetSprite( "underlay62" );break;		// 強い
			case 4:enemyPowerBtnSprite.SetSprite( "underlay63" );break;		// とても強い
		}

		// Every strength label is hidden and only the saved one shown; strength must be 0 to 4
		// because it indexes this array.
		for( int i = 0; i < enemyPowerBtnTextMeshPro.Length; i++ ){
			enemyPowerBtnTextMeshPro[i].gameObject.SetActive( false );
		}

		enemyPowerBtnTextMeshPro[strength].gameObject.SetActive( true );


		// Closing the dialog here is what makes both the decide button and a second press of the
		// strength button close it.
		enemyPowerDialog.SetActive( false );
	}

	// 敵の強さ設定ダイアログ閉じるコールバック
	private void CallBackCloseEnemyPowerDialog(){
		enemyPowerDialog.SetActive( false );
	}

	public void ClickEnemyPowerSettingBtn( int _no ){
		if( !IsActive() ){
			return;
		}
		// Records the pick and moves the frame only; nothing is saved until
		// ClickEnemyPowerDecideBtn.
		newNo = _no;
		powerSelectFrame.transform.parent = powerButton[_no].transform;
		powerSelectFrame.transform.SetLocalPositionY( 0 );
		powerSelectFrame.transform.localScale = Vector3.one;


		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickEnemyPowerDecideBtn(){
		if( !IsActive() ){
			return;
		}
		// 値が異なっていれば設定変更を書き込む
		if( newNo != oldNo ){
			GameSaveData.SetCpuStrength( newNo, true );
			PlayerPrefs.SetInt( PREF_SINGLE_ENEMY_STRENGTH, newNo );

			string nowPower = string.Empty;

			switch( GameSaveData.GetCpuStrength() ) {
				case 0:settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + System.Environment.NewLine + "設定されています";nowPower = "とても弱い";break;
				case 1:settingText.text = "現在は「<color=#FFFF00>弱い</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "弱い"    ;break;
				case 2:settingText.text = "現在は「<color=#FFFF00>普通</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "普通"    ;break;
				case 3:settingText.text = "現在は「<color=#FFFF00>強い</color>」に"        + System.Environment.NewLine + "設定されています";nowPower = "強い"    ;break;
				case 4:settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + System.Environment.NewLine + "設定されています";nowPower = "とても強い";break;
			}
		}

		// The frame is put back on the stored strength, which equals newNo after a save.
		powerSelectFrame.transform.parent = powerButton[GameSaveData.GetCpuStrength()].transform;
		powerSelectFrame.transform.SetLocalPositionY( 0 );
		powerSelectFrame.transform.localScale = Vector3.one;


		// Reloads from PlayerPrefs, refreshes the button sprite and label, resets oldNo and newNo,
		// and closes the dialog.
		InitEnemyPowerButton();

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	// ボール設定初期化
	private void InitBallSetting(){
		// The selected ball for the current mode is looked up three times: once for the thumbnail
		// texture number and twice for its speed type, which indexes both the name table and the
		// colour table.
		ballThumbnail.SetSprite( ballTexNameBase + SingletonCustom<BallListManager>.Instance.GetTexNo( GameSaveData.GetSelectBallNo( ( int )GameSaveData.GetSelectMainGameMode() ) ) );
		ballSpeed.text = GameDataParams.BALL_SPEED_TYPE_NAME[ SingletonCustom<BallListManager>.Instance.GetSpeed( GameSaveData.GetSelectBallNo( ( int )GameSaveData.GetSelectMainGameMode() ) ) ];
		ballSpeed.color = GameDataParams.BALL_SPEED_TYPE_COLOR[ SingletonCustom<BallListManager>.Instance.GetSpeed( GameSaveData.GetSelectBallNo( ( int )GameSaveData.GetSelectMainGameMode() ) ) ];
	}

}
