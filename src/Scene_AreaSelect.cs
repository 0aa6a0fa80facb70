/*
 * Runs the area select menu. OnEnable starts the menu music, registers LayerEnd as the current
 * layer's close callback, selects the last chosen area again and scrolls to its page. Every input
 * handler returns early unless that callback is still current, so input is ignored while another
 * layer is on top. Update keeps the page number in step with ScrollManager and shows or hides the
 * left and right arrows. The decision button shows a native ad and starts loading, and
 * StartCallBack then moves to the main game.
 */
using UnityEngine;
using TMPro;

// ==============================================
// Scene_AreaSelect

// 概要：エリアセレクトシーンスクリプト
//		 
// ==============================================
public class Scene_AreaSelect : MonoBehaviour {
	[SerializeField, Header("エリアセレクトボタンリスト")]
	private AreaSelectButton[] selectBtnList;

	[SerializeField, Header("選択フレーム")]
	private Transform selectFrameAnchor;

	[SerializeField, Header("現在ページ")]
	private tk2dSpriteController nowPage;

	[SerializeField, Header("現在ページTextMeshPro")]
	private TextMeshPro nowPageText;

	[SerializeField, Header("矢印ボタン")]
	private tk2dButtonController arrowBtn;

	[SerializeField, Header("ページ矢印ボタン")]
	private tk2dButtonController[] pageArrowBtn;

	[SerializeField, Header("スクロールマネージャー")]
	private ScrollManager scrollManager;

	//	現在ページ
	private int nowPageNo;

	/// <summary>
	/// The last area clicked. It starts at 0 and is used to restore the selection and page whenever
	/// the menu is enabled again.
	/// </summary>
	private int befAreaNo;

	//	=================================
	//	表示
	//	=================================
	void OnEnable(){
		//	BGMを鳴らす

		if( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
		{
			// The music is changed only when the menu track is not already playing, so coming back
			// to this screen does not restart it.
			SingletonCustom<AudioManager>.Instance.BgmStop (AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay (AudioManager.BGM_INDEX.MENU, true, 0.0f, 0.75f, 1.0f, 0.0f);
		}

		// Must come before ClickAreaBtn, which returns at once unless LayerEnd is the current
		// close callback.
		OpenLayer ();

		//	エリアボタン選択を更新

		ClickAreaBtn( befAreaNo, true );
		// Scrolls straight to the page that holds the restored area.
		scrollManager.ForcingMove( GetPageNoOfArea(befAreaNo) );

        AdManager.Instance.ShowFullScreen(AdManager.AD_INDEX.APP_LOVIN);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }

	//	=================================
	//	レイヤー終了時処理
	//	=================================
	void LayerEnd(SceneManager.LayerCloseType _closeType){
        // Closing the layer returns to the previous scene only when the random native ad is not
        // reported as shown.
        if(!AdManager.Instance.IsShowNativeAd(AdManager.NATIVE_INDEX.RANDOM))
        {
            ReturnScene();
        }
	}

	//	=================================
	//	レイヤー開く
	//	=================================
	void OpenLayer(){
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	//	=================================
	//	レイヤーがアクティブかどうか
	//	=================================
	bool IsActive(){
		// Delegate equality compares both the target and the method, so the check matches only
		// this instance's LayerEnd.
		return ( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd );
	}

	//	=================================
	//	初期化
	//	=================================
	void Start () {
		//	ボタンコールバック設定

		for( int i = 0 ; i < selectBtnList.Length ; i++ )
		{
			// Button i reports i as its area number, and its clicks pass _start false so the click
			// sound plays.
			selectBtnList[i].SetData( i, ClickAreaBtn, true );
		}

		DataSetting();

		// The first page has nothing to its left, so the left arrow is hidden at start.
		nowPageNo = 0;
		if( nowPageNo == 0 )
		{
			pageArrowBtn[0].gameObject.SetActive( false );
		}else{
			pageArrowBtn[1].gameObject.SetActive( false );
		}
	}
	
	//	=================================
	//	更新
	//	=================================
	void Update () {
		//	ページ更新

		if( nowPageNo != scrollManager.GetNowAnchorNo() )
		{
			//	ページナンバー設定

			nowPageNo = scrollManager.GetNowAnchorNo();

			// Pages are shown counting from 1; anchor 2 shows "3".
			string numStr = (nowPageNo + 1).ToString();
			nowPageText.text = numStr;

			//	矢印ボタン表示設定

			if( nowPageNo == 0 )
			{
				// Arrow rules for three pages: page 0 shows only the right arrow, page 1 shows
				// both, and later pages show only the left. Both arrows are hidden while
				// scrolling.
				pageArrowBtn[0].gameObject.SetActive( false );

				if( !scrollManager.IsScrollFlg() )
				{
					pageArrowBtn[1].gameObject.SetActive( true );
				}else{
					pageArrowBtn[1].gameObject.SetActive( false );
				}
			}
			else if( nowPageNo == 1 )
			{
				if( !scrollManager.IsScrollFlg() )
				{
					pageArrowBtn[0].gameObject.SetActive( true );
					pageArrowBtn[1].gameObject.SetActive( true );
				}else{
					pageArrowBtn[0].gameObject.SetActive( false );
					pageArrowBtn[1].gameObject.SetActive( false );
				}
			}else{
				if( !scrollManager.IsScrollFlg() )
				{
					pageArrowBtn[0].gameObject.SetActive( true );
				}else{
					pageArrowBtn[0].gameObject.SetActive( false );
				}

				pageArrowBtn[1].gameObject.SetActive( false );
			}
		}
		else if( scrollManager.IsScrollFlg() )
		{
			// When the page has not changed, the same rules are applied again every frame, so the
			// arrows come back once scrolling stops.
			pageArrowBtn[0].gameObject.SetActive( false );
			pageArrowBtn[1].gameObject.SetActive( false );
		}
		else if( nowPageNo == 0 )
		{
			pageArrowBtn[0].gameObject.SetActive( false );

			if( !scrollManager.IsScrollFlg() )
			{
				pageArrowBtn[1].gameObject.SetActive( true );
			}else{
				pageArrowBtn[1].gameObject.SetActive( false );
			}
		}
		else if( nowPageNo == 1 )
		{
			if( !scrollManager.IsScrollFlg() )
			{
				pageArrowBtn[0].gameObject.SetActive( true );
				pageArrowBtn[1].gameObject.SetActive( true );
			}else{
				pageArrowBtn[0].gameObject.SetActive( false );
				pageArrowBtn[1].gameObject.SetActive( false );
			}
		}else{
			if( !scrollManager.IsScrollFlg() )
			{
				pageArrowBtn[0].gameObject.SetActive( true );
			}else{
				pageArrowBtn[0].gameObject.SetActive( false );
			}

			pageArrowBtn[1].gameObject.SetActive( false );
		}

	}

	//	=================================
	//	データ設定
	//	=================================
	void DataSetting(){
		// The saved area is reset to 0 here, and then the selection frame is attached to that
		// button.
		GameSaveData.SetSelectArea( 0, true );

		// The frame is reparented and its local position and scale are reset, so it sits centered
		// on the button and follows its transform.
		selectFrameAnchor.parent = selectBtnList[GameSaveData.GetSelectArea()].Button().transform;
		selectFrameAnchor.transform.SetLocalPosition(0.0f, 0.0f, 0.0f);
		selectFrameAnchor.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
	}

	//	=================================
	//	ページナンバー取得
	//	=================================
	int GetPageNoOfArea(int _areaNo)
	{
		// Six areas fit on a page; area 5 is on page 0 and area 7 on page 1.
		int numMax = 6;
		return _areaNo/numMax;
	}

	//	=================================
	//	エリアボタンが押された
	//	=================================
	public void ClickAreaBtn(int _areaNo, bool _start){
		// Ignored while another layer is on top or while the scroll view is moving.
		if( !IsActive() )return;
		if( scrollManager.IsScrollMove() )return;

		// Remembered so that OnEnable can restore the selection; _start true (the OnEnable call)
		// skips the click sound at the end.
		befAreaNo = _areaNo;

		//	エリア情報の設定

		if( _areaNo == SingletonCustom<StageListManager>.Instance.GetStageNum() )
		{
			// An index equal to the stage count, one past the last stage, is saved as -1.
			GameSaveData.SetSelectArea( -1, true ); //	特別枠

		}else{
			// Other indices are clamped to the last stage; with 5 stages, area 7 is saved as 4.
			GameSaveData.SetSelectArea( Mathf.Min( _areaNo, SingletonCustom<StageListManager>.Instance.GetStageNum() - 1 ), true);
		}

		// _areaNo must be a valid index into selectBtnList, even when it is above the stage count.
		selectFrameAnchor.parent = selectBtnList[_areaNo].Button().transform;
		selectFrameAnchor.transform.SetLocalPosition(0.0f, 0.0f,0.0f);
		selectFrameAnchor.transform.SetLocalScale(1.0f, 1.0f, 1.0f);

		//	SE再生

		if(_start == false)
			SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	ロックエリアボタンが押された
	//	=================================
	public void ClickLockBtn(int _no)
	{
		if( !IsActive() )return;

		// Plays only the button sound.
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	戻るボタンが押された
	//	=================================
	void ReturnScene()
	{
		// Goes back to the school edit select scene with a fade out.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
	}

	//	=================================
	//	左矢印ボタンが押された
	//	=================================
	public void ClickLeftArrowBtn()
	{
		if( !IsActive() )return;
		// Arrows are ignored while a scroll is flagged or still moving, so one press moves exactly
		// one page.
		if( scrollManager.IsScrollFlg() || scrollManager.IsScrollMove() )return;

		//	スクロール処理

		if( nowPageNo == 1 )
		{
			// From page 1 left goes to 0, and from any other page to 1.
			scrollManager.ForcingMove( 0 );
		}else{
			scrollManager.ForcingMove( 1 );
		}

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	右矢印ボタンが押された
	//	=================================
	public void ClickRightArrowBtn()
	{
		if( !IsActive() )return;
		if( scrollManager.IsScrollFlg() || scrollManager.IsScrollMove() )return;

		//	スクロール処理

		if( nowPageNo == 0 )
		{
			// From page 0 right goes to 1, and from any other page to 2.
			scrollManager.ForcingMove( 1 );
		}else{
			scrollManager.ForcingMove( 2 );
		}

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	決定ボタンが押された
	//	=================================
	public void ClickDecisionBtn()
	{
		if( !IsActive() )return;

        // The scene is not changed here; StartCallBack does that once it is passed to
        // NativeLoadStart.
        AdManager.Instance.ShowNativeAd(AdManager.NATIVE_INDEX.RANDOM, true);
        AdManager.Instance.NativeLoadStart(StartCallBack);

        SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	戻るボタンが押された
	//	=================================
	public void ClickReturnBtn()
	{
		if( !IsActive() )return;

		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	//	=================================
	//	ストーリー開始コールバック
	//	=================================
	void StartCallBack()
	{
		//	遷移

		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		// The loading text is hidden first, then the main game is entered with a fade out.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
	}
}
