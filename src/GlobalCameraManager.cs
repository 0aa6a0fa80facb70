//グローバルなカメラを司るクラス
using UnityEngine;
using ym;

public class GlobalCameraManager : SingletonCustom<GlobalCameraManager> {
	//スクリーンの幅
	int mScreenWidth;
	//スクリーンの高さ
	int mScreenHeight;
	//スクリーンが初期化されたかどうか
	bool mSreenInitFlg;
	//グローバルなRect
	Rect mGlobalRect;
	//メインカメラ
	tk2dCamera mMainCameraTk2d;
	//メインカメラ
	Camera mMainCamera;

	//基準解像度
	Vector2 STANDARD_RESOLUTION = new Vector2(750, 1334);

	public void Awake(){}

	//------------------------------------------------------------------------------------------
	// @input int _width, int _heiht, tk2dCamera _camera	スクリーンの初期化
	// @return              void							戻り値なし
	//------------------------------------------------------------------------------------------
	public void SetInit( int _width, int _heiht, tk2dCamera _camera ) {
		//すでに初期化されている場合はリターンする
		if( mSreenInitFlg ){ return; }
		mMainCameraTk2d = _camera; //メインカメラの取得
		mScreenWidth = _width; //スクリーンの幅
		mScreenHeight = _heiht; //スクリーンの高さ
		mSreenInitFlg = true; //スクリーンが初期化された

		// Runs only after the size fields are set, because ViewSetting divides by mScreenWidth and
		// mScreenHeight; the camera's current native resolution is its input.
		ViewSetting( _camera.nativeResolutionWidth, _camera.nativeResolutionHeight, _camera );
	}

	//------------------------------------------------------------------------------------------
	// @input float _cameraWidth, float _cameraHeiht, tk2dCamera _camera	描画範囲の計算
  // @return              void							戻り値なし
	//------------------------------------------------------------------------------------------
	void ViewSetting (float _cameraWidth, float _cameraHeiht, tk2dCamera _camera) {
		// Fits the camera's native width to the screen aspect while keeping its height; for
		// example, a 1080x1920 screen with a camera 1334 high gives 1334 * 0.5625 = 750.375.
		float width = _cameraHeiht * ((float)mScreenWidth / (float)mScreenHeight );  
		// The camera gets the truncated int (750), while the parameter keeps the unrounded 750.375
		// for the ratios below.
		_camera.nativeResolutionWidth = (int)( _cameraWidth = width );

		float width_ratio = mScreenWidth / _cameraWidth;
		float height_ratio = mScreenHeight / _cameraHeiht;

		float option_size;

		// Takes the smaller scale so the view fits in both directions; because the width was just
		// derived from the screen aspect, both ratios equal mScreenHeight / _cameraHeiht, about
		// 1.439 in the example.
		if ( width_ratio <= height_ratio ) {
			option_size = width_ratio;
		} else {
			option_size = height_ratio;
		}

		float default_screen_w = _cameraWidth * option_size;
		float default_screen_h = _cameraHeiht * option_size;

		float optimize_screen_w = default_screen_w / mScreenWidth;
		float optimize_screen_h = default_screen_h / mScreenHeight;

		// Centres the scaled view as a normalised viewport rect; with equal ratios each size comes
		// out near 1 and each offset near 0, so apart from float rounding the rect covers the
		// whole screen.
		mGlobalRect = new Rect( (1f - optimize_screen_w) / 2f, (1f - optimize_screen_h) / 2f, optimize_screen_w, optimize_screen_h );
	}

	//------------------------------------------------------------------------------------------
	// @input Camera		_camera				カメラにグローバルなRectを設定
	// @return              void							戻り値なし
	//------------------------------------------------------------------------------------------
	public void SetCameraGlobalRect( Camera _camera ) {
		// Applies whichever rect was stored last, either the one computed in SetInit or one given
		// to SetGlobalRect.
		_camera.rect = mGlobalRect;
	}

	//グローバルスクリーンの設定
	public void SetGlobalRect(Rect _rect) {
		mGlobalRect = _rect;
	}

	//グローバルスクリーンの取得
	public Rect GetGlobalRect() {
		return mGlobalRect;
	}

	//基準解像度の幅を取得
	public float GetWidth() {
		return STANDARD_RESOLUTION.x;
	}

	//基準解像度の高さを取得
	public float GetHeight() {
		return STANDARD_RESOLUTION.y;
	}

	//描画解像度の幅を取得
	public float GetNativeWidth() {
		// Reads the tk2d camera passed to SetInit, so calling this before SetInit dereferences
		// null.
		return mMainCameraTk2d.nativeResolutionWidth;
	}

	//描画解像度の高さを取得
	public float GetNativeHeight() {
		return mMainCameraTk2d.nativeResolutionHeight;
	}

	//メインカメラの取得
	public T GetMainCamera<T>() {
		//検索するアセットがTk2dのカメラの場合は直接返す
		if ( typeof(T) == typeof(tk2dCamera) ) {
			return (T)System.Convert.ChangeType(mMainCameraTk2d, typeof(T));
		}
		//メインカメラを取得していなかった場合は取得を行う
		if( mMainCamera == null ){
			// Looked up once from the tk2d camera's object and cached for later calls.
			mMainCamera = mMainCameraTk2d.GetComponent<Camera>();
		}
		return (T)System.Convert.ChangeType(mMainCamera, typeof(T));
	}
}
