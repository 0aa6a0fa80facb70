/*
 * Shows a modal help dialog made of one or more page images per help type, opened with a
 * background fade and a scale-up tween and closed in reverse. While a tween runs,
 * isDialogAnimation blocks input. Tapping advances a page and closes after the last one, and page
 * dots allow a direct jump. The background's active state serves as the open flag, and the
 * optional close callback runs once in CloseComplete, after which SceneManager is notified. With
 * _firstPlay set, a help type is shown only the first time.
 */
using System;
using UnityEngine;

using TMPro;

public class Scene_Help : SingletonCustom<Scene_Help> {
	// 枚挙型
	public enum HelpType{
		ALL = 0,
		PLAY_DESC,								// 遊び方
		MODE_DESC,								// モード説明
		SCHOOL_EDIT_MODE,
		END,
	}

	[System.Serializable]
	public struct HelpList{
		public Sprite[] tex;					//ヘルプ画像
	}

	/// <summary>
	/// One entry per HelpType in enum order, each holding that help's pages in display order.
	/// </summary>
	[SerializeField][HeaderAttribute( "ヘルプ画像リスト" )]private HelpList[] helpList;

	[SerializeField][HeaderAttribute( "背景" )]private tk2dSpriteController backGround;			//背景
	[SerializeField][HeaderAttribute( "ダイアログ" )]private GameObject dialog;					//ダイアログ
	[SerializeField][HeaderAttribute( "ヘルプ" )]private SpriteRenderer help;						//ヘルプ
	[SerializeField][HeaderAttribute( "ヘルプ開閉時間" )]private float OPEN_TIME			= 0.5f;			//ヘルプ開閉時間
	[SerializeField][HeaderAttribute( "背景フェードAlpha値" )]private float FADE_ALPHA		= 0.5f;			//背景フェード
	[SerializeField][HeaderAttribute( "フレーム" )]private tk2dSlicedSprite frame;								// フレーム
	[SerializeField][HeaderAttribute( "ページ番号" )]private TextMeshPro pageNo;						//現在のページ番号
	/// <summary>
	/// The help type's name is appended to this key, giving one shown flag per type.
	/// </summary>
	private string PREF_FIRST_HELP				= "PREF_FIRST_HELP";	//初回ヘルプ終了時の書き込みセーブデータ
	private HelpType helpType;																	//ヘルプタイプ
	private Color colorTemp;
	[SerializeField][HeaderAttribute( "テスト用ヘルプタイプ" )]private HelpType test;

	/// <summary>
	/// True from the start of an open or close tween until its end callback; clicks, dots and
	/// CloseHelp are ignored meanwhile.
	/// </summary>
	private bool isDialogAnimation		= false;												//ダイアログアニメーション中フラグ
	private int pageNum;																		//総ページ数
	private int nowPageNo;																		//現在のページ番号
	private HelpType nowhelpType;																// 現在のヘルプタイプ
	private System.Action closeCallBack;														//コールバック

	[SerializeField][HeaderAttribute( "ページ目次オブジェクト" )]private GameObject pageDotsObj;								// ページ目次オブジェクト
	[SerializeField][HeaderAttribute( "ページ目次画像" )]private SpriteRenderer[] pageDotSprite;								// ページ目次画像

	//レイヤーの最後に呼ぶコールバック
	private void LayerEnd( SceneManager.LayerCloseType _closeType ){
		CloseHelp();
	}

	//レイヤー開始
	private void OpenLayer(){
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	//現在選択中のレイヤーか？
	private bool IsActive(){
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	// ヘルプ表示
	public void ShowHelp( HelpType _type, System.Action _closeCallBack = null, bool _firstPlay = false ){
		// A request while already open is dropped, and its callback is not run.
		if( IsOpen() ){
			Debug.Log( "すでに開いている" );
			return;
		}

		// 初回の開
		if( _firstPlay ){
			// If this type was already shown, the callback runs at once and nothing is displayed.
			if( PlayerPrefs.GetInt( PREF_FIRST_HELP + _type.ToString(), 0 ) == 1 ){			//初回ヘルプ済みなら
				Debug.Log( "初回ヘルプ表示ずみ" );
				if( _closeCallBack != null ){
					_closeCallBack();
				}	//終了
				return;
			}else{
				// The flag is set before showing, so the help counts as seen even if closed on its
				// first page.
				PlayerPrefs.SetInt( PREF_FIRST_HELP + _type.ToString(), 1 );
			}
		}

		// 常時処理
		OpenLayer();
		nowhelpType = helpType = _type;
		closeCallBack = _closeCallBack;
		SettingHelp(true);
		isDialogAnimation = true;
		//背景表示
		iTween.Stop( backGround.gameObject );
		colorTemp = backGround.SpriteColor;
		colorTemp.a = FADE_ALPHA; 
		backGround.gameObject.SetActive( true );
		iTween.ColorTo( backGround.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f ) );
		// ダイアログ表示
		iTween.Stop( dialog );
		// The dialog starts at zero scale and grows to one over OPEN_TIME with an overshoot ease,
		// calling OpenComplete on this object when done.
		dialog.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		dialog.SetActive( true );
		iTween.ScaleTo( dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE		, true,
			iTween.PARAM_LIST.X						, 1.0f,
			iTween.PARAM_LIST.Y						, 1.0f,
			iTween.PARAM_LIST.TIME					, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE				, iTween.EaseType.easeOutBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD		, "OpenComplete" ) );
		// Page dots appear only for the play-description help.
		if( helpType == HelpType.PLAY_DESC ){
			pageDotsObj.SetActive( true );
		}else{
			pageDotsObj.SetActive( false );
		}
		Debug.Log( "ヘルプ表示" );
	}

	// ヘルプ表示終了
	public void OpenComplete(){
		isDialogAnimation = false;
	}

	// ヘルプを表示
	public void ClickHelp(){
		if( !IsOpen() || isDialogAnimation ){ return; }
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		// SettingHelp returns false once the page index passes the last page; for three pages,
		// tapping on page 3 moves the index to 3 and the dialog closes.
		if( !SettingHelp( false ) ){
			CloseHelp();
		}
	}

	// ヘルプを閉じる
	public void CloseHelp(){
		if( !IsOpen() || isDialogAnimation ){ return; }
		isDialogAnimation = true;
		// 背景非表示
		iTween.Stop( backGround.gameObject );
		colorTemp = backGround.SpriteColor;
		colorTemp.a = 0f; 
		iTween.ColorTo( backGround.gameObject, iTween.Hash( iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, iTween.PARAM_LIST.COLOR, colorTemp, iTween.PARAM_LIST.TIME, OPEN_TIME ) );
		// ダイアログ非表示
		iTween.Stop( dialog );
		// Scale is reset to one so the shrink always starts from full size, even if interrupted
		// mid-open.
		dialog.transform.SetLocalScale( 1.0f, 1.0f, 1.0f );
		iTween.ScaleTo( dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE		, true,
			iTween.PARAM_LIST.X						, 0.0f,
			iTween.PARAM_LIST.Y						, 0.0f,
			iTween.PARAM_LIST.TIME					, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE				, iTween.EaseType.easeInBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD		, "CloseComplete" ) );
	}

	// ヘルプを非表示
	public void CloseComplete(){
		// Deactivating the background makes IsOpen false. The callback is cleared before it runs,
		// so it fires only once per opening and a help it opens keeps its own.
		backGround.gameObject.SetActive( false );
		isDialogAnimation = false;
		if( closeCallBack != null ){
			System.Action callBack = closeCallBack;
			closeCallBack = null;
			callBack();
		}
		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	// ヘルプ設定
	private bool SettingHelp( bool _init ){
		if( _init ){
			nowPageNo = 0;
			// Opening resets to the first page; the counter shows only when there is more than one
			// page, for example "1/3".
			pageNum = helpList[( int )nowhelpType].tex.Length;
			help.sprite = helpList[( int )nowhelpType].tex[nowPageNo];
			pageNo.gameObject.SetActive( pageNum > 1 );
			pageNo.text = ( nowPageNo + 1 ) + "/" + pageNum;
		}else{
			nowPageNo++;
			if( nowPageNo >= helpList[( int )nowhelpType].tex.Length ) {
				return false;
			}
			help.sprite = helpList[( int )nowhelpType].tex[nowPageNo];
			pageNo.text = ( nowPageNo + 1 ) + "/" + pageNum;
		}
		// ページ目次
		for( int i = 0; i < pageDotSprite.Length; i++ ){
			if( nowPageNo == i ){
				pageDotSprite[i].color = new Color( 1f, 0.223f, 0.407f );
			}else{
				pageDotSprite[i].color = Color.white;
			}
		}
		// Position and frame size depend on the last two characters of the sprite name, so every
		// sprite name must be at least two characters long.
		if( help.sprite.name.Substring( help.sprite.name.Length - 2, 2 ) == "05" ){								// チームエディット画像の場合の例外処理
			help.transform.SetLocalPosition( 31, -32.5f, 0f );
			frame.transform.SetLocalPosition( 22, -23f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1046f );
		}else if( help.sprite.name.Substring( help.sprite.name.Length - 2, 2 ) == "06" ){						// 遊び方１ページ目例外処理	
			help.transform.SetLocalPosition( 22, -54f, 0f );
			frame.transform.SetLocalPosition( 22f, -54f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1120f );
		}else{
			help.transform.SetLocalPosition( -8, 0f, 0f );
			frame.transform.SetLocalPosition( 22f, -23f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1046f );
		}
		return true;
	}

	public bool IsOpen(){
		// Stays true throughout the close animation and turns false only in CloseComplete.
		return backGround.gameObject.activeSelf;
	}

	public void ClickPageDot( int _no ){
		if( !IsOpen() || isDialogAnimation ){ return; }
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		ShowDirectPage( _no );
	}

	/// <summary>
	/// Jumps straight to page _no, which must be below the page count; the layout rules repeat
	/// those in SettingHelp, so any change must be made in both places.
	/// </summary>
	private void ShowDirectPage( int _no ){
		nowPageNo = _no;
		pageNum = helpList[(int)nowhelpType].tex.Length;
		help.sprite = helpList[(int)nowhelpType].tex[nowPageNo];
		pageNo.gameObject.SetActive( pageNum > 1 );
		pageNo.text = ( nowPageNo + 1 ) + "/" + pageNum;
		// ページ目次
		for( int i = 0; i < pageDotSprite.Length; i++ ){
			if( nowPageNo == i ){
				pageDotSprite[i].color = new Color( 1f, 0.223f, 0.407f );
			}else{
				pageDotSprite[i].color = Color.white;
			}
		}
		if( help.sprite.name.Substring( help.sprite.name.Length - 2, 2 ) == "05" ) {								// チームエディット画像の場合の例外処理
			help.transform.SetLocalPosition( 31, -32.5f, 0f );
			frame.transform.SetLocalPosition( 22, -23f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1046f );
		}else if( help.sprite.name.Substring( help.sprite.name.Length - 2, 2 ) == "06" ){						// 遊び方１ページ目例外処理	
			help.transform.SetLocalPosition( 22, -54f, 0f );
			frame.transform.SetLocalPosition( 22f, -54f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1120f );
		}else{
			help.transform.SetLocalPosition( -8, 0f, 0f );
			frame.transform.SetLocalPosition( 22f, -23f, 0.1f );
			frame.dimensions = new Vector2( 629f, 1046f );
		}
	}

}
