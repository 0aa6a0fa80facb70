/*
 * Holds the catalogue of house apps and picks which of them to advertise in the native ad panel
 * and on the recommend button. ShowAppData is a comma-wrapped list of allowed indices. CheckShowAd
 * filters every random pick through it and also excludes this app (myType) and the title border
 * entry. UpdateRecommendApp draws a native-ad index and a recommend-app index, pushes data into
 * adObj and sets the tk2d sprites, while AppData builds store links per platform.
 */
using UnityEngine;

/// <summary>
/// 本アプリ
/// </summary>
public class HouseAdManager : SingletonCustom<HouseAdManager>
{
	//アプリID用データ
	private static readonly string[] appUrlAndroidBase = new string[]
	{
		"https://play.google.com/store/apps/details?id=",
		"market://details?id="
	};

	private static readonly string appUrlIosBase = "https://itunes.apple.com/jp/app/id";

	//アプリ配列番号
	public enum HouseAdType
	{
		/// <summary>
		/// Values double as indices into appDataList, so both must keep the same order and length;
		/// SHOW_TITLE_ICON_BORDER (13) marks where the apps with title icons end.
		/// </summary>
		DROP_ERASER,            //消しゴム落とし        0
		ERASER_PARTY,           //消しゴムパーティ      1
		GOLF_ON_DESK,           //机でGOLF              2
		RULER_BATTLE,           //定規バトル            3
		TABLE_TENNIS_ON_DESK,   //机で卓球              4
		BASEBALL_ON_DESK,       //机で野球              5
		SOCCER_ON_DESK,         //机でサッカー          6
		BOWLING_ON_DESK,        //机でボウリング        7
		SHOGI_ON_DESK,          //机で将棋              8
		BASKETBALL_ON_DESK,     //机でバスケ            9
		TENNIS_ON_DESK,         //机でテニス            10
		DROP_ERASER_BATTLE,     //消しゴム落とし戦      11
		DODGEBALL_ON_DESK,      //机でドッジボール      12
		SHOW_TITLE_ICON_BORDER, //タイトルに表示するのはここまで
		SOCCER_ON_DESK_SWITCH,  //机でサッカー for Nintendo Switch 14
		OUR_DROP_ERASER,        //ボクらの消しゴム落とし

		MAX,
	}
	//現在のアプリの指定
	public HouseAdType myType;
	//ネイティブ広告に入れるやつ
	private int imNativeHouseAdNo = 0;
	//ネイティブ広告以外の広告に入れる値
	public int showRecommendTextNo = 0;

	/// <summary>
	/// Receives the native-ad texture, title, description and click URL; it must be assigned before
	/// SetNativeHouseAd, ShowRecommendNative or IsShowNative is called.
	/// </summary>
	public NativeAdManager adObj;

	//ここから広告用アプリ設定
	[System.Serializable]
	public struct AppData
	{
		//アプリ名
		[SerializeField]
		public string appName;
		//アプリ説明
		[SerializeField]
		public string appDesc;
		//Android
		[SerializeField]
		public string packageId;
		//iOS
		[SerializeField]
		public string appleId;
		//アイコン
		[SerializeField]
		public Texture2D iconTex;
		//任意URL
		[SerializeField]
		public string otherURL;
		//ネイティブ広告画像
		[SerializeField]
		public Texture2D nativeAdTex;
		//リリースフラグ
		public bool isReleased;

		//初期化
		public AppData(string _appName, string _appDesc, string _packageId, string _appleId, Texture2D _iconTex = null, Texture2D _nativeAdTex = null, string _otherURL = "", bool _isReleased = false)
		{
			appName = _appName;
			appDesc = _appDesc;
			packageId = _packageId;
			appleId = _appleId;
			iconTex = _iconTex;
			nativeAdTex = _nativeAdTex;
			otherURL = _otherURL;
			isReleased = _isReleased;
		}
		//URL取得
		public string GetUrl()
		{
			//その他URLが設定されている場合はそちら
			if (otherURL != string.Empty) { return otherURL; }

			// Order of choice: otherURL if it is non-empty, then the iOS link on iPhone, then the
			// Android link, which is the https page in the editor and the market: scheme link
			// elsewhere.
			string _url;

			//iOSの場合
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				_url = appUrlIosBase + appleId;
				return _url;
			}

			//Editterだったらブラウザで開く
			if (Application.isEditor)
			{
				_url = appUrlAndroidBase[0] + packageId;
			}
			else
			{
				_url = appUrlAndroidBase[1] + packageId;
			}
			return _url;
		}
		//AndroidのストアURL取得
		public string GetUrlAndroid()
		{
			//その他URLが設定されている場合はそちら
			if (otherURL != string.Empty) { return otherURL; }
			string _url;
			//Editterだったらブラウザで開く
			if (Application.isEditor)
			{
				_url = appUrlAndroidBase[0] + packageId;
			}
			else
			{
				_url = appUrlAndroidBase[1] + packageId;
			}
			return _url;
		}
		//iOSのストアURL取得
		public string GetUrliOS()
		{
			//その他URLが設定されている場合はそちら
			if (otherURL != string.Empty) { return otherURL; }

			string _url = appUrlIosBase + appleId;
			return _url;
		}
	}
	//広告アプリのデータ（最後のが近いうちに出すやつ）
	public AppData[] appDataList = new AppData[]
	{
		new AppData( "消しゴム落とし", "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！", "ANDROID_PACKAGE_ID_DROP_ERASER", "APPLE_APP_ID_DROP_ERASER" ),
		new AppData( "消しゴムパーティ", "あの大ヒットアプリ「消しゴム落とし」が今度はパーティー版になって帰ってきた！！ 多人数プレイに特化した消しゴム落とし「消しゴムパーティー」ついに登場！", "ANDROID_PACKAGE_ID_ERASER_PARTY", "APPLE_APP_ID_ERASER_PARTY" ),
		new AppData( "机でGOLF", "机でGOLF", "ANDROID_PACKAGE_ID_GOLF_ON_DESK", "APPLE_APP_ID_GOLF_ON_DESK" ),
		new AppData( "定規バトル", "定規バトル", "ANDROID_PACKAGE_ID_RULER_BATTLE", "APPLE_APP_ID_RULER_BATTLE" ),
		new AppData( "机で卓球", "学校の机を使って卓球しよう！ ラケットはノートや黒板消し！さらにあんなものまで・・・。 まったく新しい卓球アプリが新登場！！", "ANDROID_PACKAGE_ID_TABLE_TENNIS_ON_DESK", "APPLE_APP_ID_TABLE_TENNIS_ON_DESK" ),
		new AppData( "机で野球", "懐かしい学校の机での野球遊びがスマホアプリになって登場！ペンをバットに見立てて、机の上で野球しよう！", "ANDROID_PACKAGE_ID_BASEBALL_ON_DESK", "APPLE_APP_ID_BASEBALL_ON_DESK" ),
		new AppData( "机でサッカー", "みんなの机の上がサッカーグランドになった！ ハチャメチャサッカーがキックオフ！", "ANDROID_PACKAGE_ID_SOCCER_ON_DESK", "APPLE_APP_ID_SOCCER_ON_DESK" ),
		new AppData( "机でボウリング", "学校の机の上がボウリング場になった！ いろいろなレーンでワイワイ遊ぼう！", "ANDROID_PACKAGE_ID_BOWLING_ON_DESK", "APPLE_APP_ID_BOWLING_ON_DESK" ),
		new AppData( "机で将棋", "話題の将棋がスマホアプリになって登場！　お手軽将棋で対戦しよう！目指せ名人！", "ANDROID_PACKAGE_ID_SHOGI_ON_DESK", "APPLE_APP_ID_SHOGI_ON_DESK" ),
		new AppData( "机でバスケ", "机の上がバスケコートに！スーパーダンクを決めよう！", "ANDROID_PACKAGE_ID_BASKETBALL_ON_DESK", "APPLE_APP_ID_BASKETBALL_ON_DESK" ),
		new AppData( "机でテニス", "学校の机を使ってテニスをしよう！  ラケットは通常のラケット以外にもハンガーやキーボード！  まったく新しいテニスアプリが新登場！！", "ANDROID_PACKAGE_ID_TENNIS_ON_DESK", "APPLE_APP_ID_TENNIS_ON_DESK" ),
		new AppData( "消しゴム落とし戦", "1vs1の真剣勝負！50種類以上の消しゴムを使いこなし全国の対戦相手に挑め！", "ANDROID_PACKAGE_ID_DROP_ERASER_BATTLE", "APPLE_APP_ID_DROP_ERASER_BATTLE" ),
		new AppData( "机でドッジボール", "学校の机の上でドッジボール！決めろ！必殺シュート！！", "ANDROID_PACKAGE_ID_DODGEBALL_ON_DESK", "APPLE_APP_ID_DODGEBALL_ON_DESK" ),

		//ここまでがタイトルに表示するアプリ
		new AppData( "ここまでがタイトルに表示するアプリ", "ここまでがタイトルに表示するアプリ", string.Empty, string.Empty ),

		new AppData( "机でサッカー for Nintendo Switch", "みんなで楽しい！ハチャメチャサッカー、キックオフ！", string.Empty, string.Empty, null, null, "https://ec.nintendo.com/JP/ja/titles/70010000009648" ),
		new AppData( "ボクらの消しゴム落とし", "弾いて！ぶつけて！突き落とせ！なつかしの遊び『消しゴム落とし』一人でじっくり、みんなでワイワイ盛り上がれ！", string.Empty, string.Empty, null, null, "https://ec.nintendo.com/JP/ja/titles/70010000015193" ),
	};

	//ネイティブ広告の番号
	public int[] nativeAdList = new int[]
	{
		(int)HouseAdType.DROP_ERASER,           // 0
		(int)HouseAdType.ERASER_PARTY,          // 1
		(int)HouseAdType.SHOGI_ON_DESK,         // 8
		(int)HouseAdType.BASKETBALL_ON_DESK,    // 9
		(int)HouseAdType.SOCCER_ON_DESK_SWITCH, // 14
		(int)HouseAdType.OUR_DROP_ERASER,       // 15
	};
	//推薦広告に入れるメッセージデータの個数
	public int recommendTextNum = 3;
	//推薦広告に入れるメッセージデータのスプライト名
	private string recommendTextNameBase = "text_recommend_";

	//推薦広告に入れるアプリ番号（メッセージも変える）
	public int showRecommendAppNo = -1;
	//推薦広告に入れるネイティブ広告番号
	public int showRecommendNativeNo = -1;
	//アプリ配列番号のどれを出すか
	private string showAppData = string.Empty;
	//どれを出すかを0〜15の数字で作成するプロパティ
	public string ShowAppData
	{
		get
		{
			// An empty string runs the setter with empty input, which builds the default list
			// before it is returned.
			if (showAppData == string.Empty)
			{
				ShowAppData = string.Empty;
			}
			return showAppData;
		}
		set
		{
			showAppData = value;

			bool _isSet = false;
			// A supplied list is kept only if at least one index in it passes CheckShowAd;
			// otherwise the default below replaces it.
			if (showAppData != string.Empty)
			{
				for (int i = 0; i < (int)HouseAdType.MAX; i++)
				{
					if (CheckShowAd(i, showAppData))
					{
						_isSet = true;
						break;
					}
				}
			}
			if (!_isSet)
			{
				// The default starts with 1 when this app is entry 0 and with 0 otherwise, then
				// appends each released entry from 1 up, skipping the border. Example: myType
				// GOLF_ON_DESK with nothing released gives ",0,", and with entries 5 and 8
				// released it gives ",0,5,8,".
				if (CheckMyAd((int)HouseAdType.DROP_ERASER))
				{
					showAppData = ",1,";
				}
				else
				{
					showAppData = ",0,";
				}

				for (int i = 1; i < (int)HouseAdType.MAX; i++)
				{
					if (i == (int)HouseAdType.SHOW_TITLE_ICON_BORDER)
					{
						continue;
					}
					if (appDataList[i].isReleased)
					{
						showAppData += i + ",";
					}
				}
			}
		}
	}
	void Awake()
	{
		// Resets all selection state so the next UpdateRecommendApp draws fresh numbers;
		// showRecommendTextNo drops to -1 here, overriding its initializer of 0.
		imNativeHouseAdNo = 0;
		showRecommendAppNo = -1;
		showRecommendTextNo = -1;
		showRecommendNativeNo = -1;
		showAppData = string.Empty;
	}
	//推薦広告の更新
	public void UpdateRecommendApp(tk2dSprite _text, tk2dSprite _appBtn)
	{
		// A stored native number that is no longer in nativeAdList is discarded and drawn again.
		if (showRecommendNativeNo >= 0 && !CheckNativeAd(showRecommendNativeNo))
		{
			showRecommendNativeNo = -1;
		}
		if (showRecommendNativeNo < 0)
		{
			// Draws from nativeAdList until CheckShowAd accepts. When showRecommendAppNo is below
			// -1, the app button copies this pick, so the outer loop also redraws any pick above
			// the border. The loops end only when such an entry exists.
			do
			{
				do
				{
					showRecommendNativeNo = nativeAdList[UnityEngine.Random.Range(0,nativeAdList.Length)];
				} while (!CheckShowAd(showRecommendNativeNo));
			} while (showRecommendAppNo < -1 && showRecommendNativeNo > (int)HouseAdType.SHOW_TITLE_ICON_BORDER);
		}

		// Pushes the chosen entry into adObj. The message sprite chosen next is
		// recommendTextNameBase plus an index: a draw of 2 from Range(0, 3) gives
		// text_recommend_2, and a stored index out of range falls back to 0.
		SetNativeHouseAd(showRecommendNativeNo);

		//でもし-1だったら
		if (showRecommendTextNo < 0)
		{
			//message入れるやつも同じ乱数で指定
			showRecommendTextNo = UnityEngine.Random.Range(0, recommendTextNum);
		}
		//もし取りうる範囲に収まっていると
		if (showRecommendTextNo < recommendTextNum)
		{
			//番号に合わせてメッセージの画像を反映
			_text.SetSprite(recommendTextNameBase + showRecommendTextNo);
		}
		else
		{
			//タイミングによってはエラーが出るので0番で初期化
			_text.SetSprite(recommendTextNameBase + 0);
		}

		// Repeats until the number is below the border, since only those entries carry a title
		// icon. At -1 it draws at random, excluding the border, whose index Range never returns.
		// Below -1 it copies the native pick, and a copied pick at or above the border is reset to
		// -1 and drawn again.
		while (true)
		{
			//もし-1だったら
			if (showRecommendAppNo < 0)
			{
				//もし-2以下だったらネイティブ広告のを選んだやつを反映
				if (showRecommendAppNo < -1)
				{
					showRecommendAppNo = showRecommendNativeNo;
				}
				else
				{
					//show_flgがTrueになるまで番号をランダムに選択して抽選し続ける
					do
					{
						showRecommendAppNo = UnityEngine.Random.Range(0, (int)HouseAdType.SHOW_TITLE_ICON_BORDER);
					} while (!CheckShowAd(showRecommendAppNo));
				}
			}
			//ボタン表示用に番号を指定
			if (showRecommendAppNo < (int)HouseAdType.SHOW_TITLE_ICON_BORDER)
			{
				// The icon texture's name is used as the tk2d sprite name, so each iconTex must
				// share its name with a sprite in _appBtn's collection.
				_appBtn.SetSprite(appDataList[showRecommendAppNo].iconTex.name);
				break;
			}
			else
			{
				showRecommendAppNo = -1;
			}
		}
	}
	//ネイティブ広告に自社広告を反映（-1 なら RandomSelectNativeHouseAdNo で選んだもの）
	public void SetNativeHouseAd(int _no = -1)
	{
		//広告画像がNullじゃなければ
		if (adObj.adTex != null)
		{
			//アドの自主生成テクスチャを設定
			adObj.adTex.texture = GetNativeHouseAdData(_no).nativeAdTex;
		}
		//いまクリックで飛ばす用のやつ
		adObj.SetHouseAdClickListener(GetNativeHouseAdData(_no).GetUrl());
		//アプリ名があれば
		if (adObj.adTitle != null)
		{
			//アプリ名を反映
			adObj.adTitle.text = GetNativeHouseAdData(_no).appName;
		}
		//アプリ説明があれば
		if (adObj.adDescription != null)
		{
			//アプリ説明を反映
			adObj.adDescription.text = GetNativeHouseAdData(_no).appDesc;
		}
	}
	//オススメ広告の表示
	public void ShowRecommendNative(bool _show = true)
	{
		adObj.Show(_show);
	}
	//show_flg取得
	public bool IsShowNative()
	{
		return adObj.IsShow();
	}

	//オススメアプリストアを開く処理
	public void OpenRecommendAppStore(HouseAdType _appType = HouseAdType.MAX)
	{
		int _recommendAppNo;
		if (_appType == HouseAdType.MAX)
		{
			// MAX is the default and means the current recommend pick, so a call without an
			// argument opens the app shown on the recommend button.
			_recommendAppNo = showRecommendAppNo;
		}
		else
		{
			_recommendAppNo = (int)_appType;
		}
		Application.OpenURL(appDataList[_recommendAppNo].GetUrl());
	}
	//ネイティブ広告番号抽選
	public void RandomSelectNativeHouseAdNo()
	{
		do
		{
			// Uses the same filter as the native draw in UpdateRecommendApp, but stores the result
			// in imNativeHouseAdNo for SetNativeHouseAd(-1).
			imNativeHouseAdNo = nativeAdList[UnityEngine.Random.Range(0, nativeAdList.Length)];
		} while (!CheckShowAd(imNativeHouseAdNo));
	}
	//Nativeで反映するべき広告の取得
	public AppData GetNativeHouseAdData(int _no = -1)
	{
		//デフォルト引数指定はあんまよくないみたいだから
		if (_no == -1)
		{
			// -1 selects the number last drawn by RandomSelectNativeHouseAdNo, which is 0 until
			// the first draw.
			_no = imNativeHouseAdNo;
		}

		return appDataList[_no];
	}

	//現在のアプリかチェック
	public bool CheckMyAd(int _adNo)
	{
		return ((int)myType == _adNo);
	}
	//ただし、隠すのチェック
	public bool CheckShowAd(int _adNo, string _showData = null)
	{
		if (_showData == null)
		{
			// Null uses the ShowAppData property, which builds the default list on first read; a
			// caller that passes its own string, as the setter does, avoids re-entering the
			// property.
			_showData = ShowAppData;
		}
		// Wrapping the number in commas keeps matches exact: searching for ",1," does not hit
		// ",11,".
		return !CheckMyAd(_adNo) && _adNo != (int)HouseAdType.SHOW_TITLE_ICON_BORDER && _showData.IndexOf("," + _adNo + ",") >= 0;
	}
	//ネイティブ広告かチェック
	public bool CheckNativeAd(int _adNo)
	{
		// Linear scan of nativeAdList; it returns true for any listed index, regardless of
		// ShowAppData.
		for (int i = 0; i < nativeAdList.Length; i++)
		{
			if (_adNo == nativeAdList[i])
			{
				return true;
			}
		}
		return false;
	}

	//自社アプリ広告のURL取得
	public string GetAppUrl(HouseAdType _appType = HouseAdType.MAX)
	{
		return appDataList[(int)_appType].GetUrl();
	}
}
