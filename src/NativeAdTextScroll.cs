/*
 * Scrolls a title text leftward in a loop after an initial pause, but only when the text is wider
 * than its rect. The position and the pause reset on enable and whenever the text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeAdTextScroll : MonoBehaviour {
	//タイトルテキスト
	[SerializeField, Header("タイトルテキスト")]
	private Text mText;
	//スクロール速度
	[SerializeField, Header("スクロール速度")]
	private float SCROLL_SPEED;
	//初期遅延時間
	[SerializeField, Header("初期遅延時間")]
	private float START_INTERVAL;

	//文字列長保持用変数
	private float mTextLength;
	//初期位置
	private float mPosXDef;
	//スタート時の遅延時間
	private float mStartInterval;
	private string mShowText;
	void Awake()
	{
		mPosXDef = mText.rectTransform.localPosition.x;
	}
	void OnEnable()
	{
		mStartInterval = START_INTERVAL;
		mShowText = mText.text;
		mText.rectTransform.localPosition = new Vector3(mPosXDef, 0, mText.rectTransform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update ()
	{
		//表示内容が変わったら
		if(mShowText != mText.text)
		{
			// New text restarts the pause at the start position. While scrolling, the text jumps
			// to x = rect width once it has moved preferredWidth left of the start: from a start
			// of 0, a 300-wide text in a 200-wide rect jumps from -300 to 200, and the pause does
			// not repeat after the jump.
			mStartInterval = START_INTERVAL;
			mShowText = mText.text;
			mText.rectTransform.localPosition = new Vector3(mPosXDef, 0, mText.rectTransform.localPosition.z);
		}
		//スクロール部分が必要なテキストの場合
		else if(mText.preferredWidth >= mText.rectTransform.rect.width)
		{
			//開始遅延時間が終わっていたら
			if (mStartInterval < 0)
			{
				//スクロール
				mText.rectTransform.Translate(-SCROLL_SPEED * Time.deltaTime, 0, 0);

				//スクロールが終端に行ったら
				if (mText.rectTransform.localPosition.x - mPosXDef <= -mText.preferredWidth)
				{
					//スクロール横幅分戻しておく
					mText.rectTransform.localPosition = new Vector3(mText.rectTransform.rect.width, 0, mText.rectTransform.localPosition.z);
				}
			}
			else
			{
				//初期位置休止
				mStartInterval -= Time.deltaTime;
			}
		}
	}
}
