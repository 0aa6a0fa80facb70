/*
 * Keeps one persistent debug switch: the first instance becomes the static Instance and survives
 * scene loads, and later copies destroy themselves. DEBUG starts false, is flipped by
 * ReverseDebugFlg or cleared by DebugOff, and Update mirrors it onto the child DebugText every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	//デバッグ状態かどうか
	private bool DEBUG;
	//ログ表示するか
	private bool DEBUG_LOG;
	/// <summary>
	/// デバッグで使用するアイテム
	/// </summary>
	public enum DEBUG_TYPE
	{
		MAX
	};

	private List<string> DEBUG_NAME = new List<string>();
	private List<bool> mDebugFlg = new List<bool>();
	private List<string> mDebugValue = new List<string>();

	private Transform mDebugText;

	// Use this for initialization
	void Awake()
	{
		if (null == instance)
		{
			//インスタンスの作成
			instance = this;
			//シーンを跨いで常にある
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			//2つ目以降のインスタンスは消す
			Destroy(gameObject);
		}
	}

	void Start()
	{
		if (mDebugText == null)
		{
			mDebugText = transform.Find("DebugText");
			// Update overrides this on its next run, so the object ends up matching DEBUG.
			mDebugText.gameObject.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update()
	{
		ShowDebugText();
	}

	void ShowDebugText()
	{
		if (mDebugText == null){ return;}

		mDebugText.gameObject.SetActive(DEBUG);
	}
	/// <summary>
	/// デバッグかどうかを返す
	/// </summary>
	/// <returns>The debug.</returns>
	public bool IsDebug(DEBUG_TYPE _type = 0)
	{
		// DEBUG_TYPE declares only MAX, whose value is 0, so every named type takes this branch
		// and the per-type flag is not read.
		if (_type == 0)
		{
			return DEBUG;
		}

		return (DEBUG && mDebugFlg[(int)_type]);
	}
	//デバッグ機能を終了する（軽量化のため）常に
	public void DebugOff(DEBUG_TYPE _type = 0)
	{
		DEBUG = false;
	}
	/// <summary>
	/// ログ表示状態取得
	/// </summary>
	public bool IsShowLog()
	{
		// Log output needs both the global switch and DEBUG_LOG.
		return (DEBUG && DEBUG_LOG);
	}

	//デバッグ画面表示非表示
	public void ReverseDebugFlg()
	{
		DEBUG = !DEBUG;
	}

	//まだインスタンス化されていなければ
	private static DebugManager instance = null;

	public static DebugManager Instance
	{
		get { return instance; }
	}
	//現在の値（やり方あんまりだけど今のプロジェクトはこれでしか対策できないから）
	private List<bool> gsDebugFlg
	{
		get { return mDebugFlg; }
		set { mDebugFlg = value; }
	}
	private List<string> gsDebugValue
	{
		get { return mDebugValue; }
		set { mDebugValue = value; }
	}
}
