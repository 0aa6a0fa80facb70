using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Xunit;

// Jobs of the ads, dialogs, online access and share (issue 6).
public class AdsTests
{
	static void Start()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	// A blank component on its own object (under a parent if given), built inactive so its fields can be set
	// before Awake, as a prefab would have them.
	static T Make<T>(Transform parent = null, bool active = true, params object[] fields) where T : Component
	{
		var g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		if (parent) g.transform.SetParent(parent, false);
		var c = g.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) LibsKit.Field(c, (string)fields[i], fields[i + 1]);
		g.SetActive(active);
		return c;
	}

	static GameObject Blank(Transform parent = null, bool active = true) => Make<Transform>(parent, active).gameObject;

	[Fact]
	public void PostShare_BuildsTheLineLinkAndThePostFromTheGivenText()
	{
		Start();
		string nl = Environment.NewLine;
		PostShare.ToLINE("Won 3-1!");
		const string line = "http://line.naver.jp/R/msg/text/?";
		Assert.StartsWith(line, Application.LastOpenedURL);
		Assert.Equal(Define.SHARE_TEXT + "Won 3-1!" + nl + Define.URL_ANDROID_STORE, WebUtility.UrlDecode(Application.LastOpenedURL.Substring(line.Length)));
		PostShare.ToLINE();
		Assert.Equal(Define.SHARE_TEXT + Define.URL_ANDROID_STORE, WebUtility.UrlDecode(Application.LastOpenedURL.Substring(line.Length)));

		var log = new List<string>();
		Action<string> keep = log.Add;
		Debug.Logged += keep;
		try { PostShare.ToTwitter("Won 3-1!", "shot.png"); }
		finally { Debug.Logged -= keep; }
		Assert.Contains(log, l => l.Contains(Define.SHARE_TEXT + "Won 3-1!" + nl + Define.URL_ANDROID_STORE) && l.Contains("shot.png"));
	}

	[Fact]
	public void OnlineAccessEraser_ThePairTakesTurnsKnockingEachOtherOff()
	{
		Start();
		var a = Make<OnlineAccessEraser>(null, false, "num", 0f);
		var b = Make<OnlineAccessEraser>(null, false, "num", 1f, "oppornent", a);
		LibsKit.Field(a, "oppornent", b);
		a.gameObject.SetActive(true);
		b.gameObject.SetActive(true);

		EngineLoop.Frame();
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.CENTER, a.StateType);
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.RIGHT, b.StateType);
		for (int i = 0; i < 80; i++) EngineLoop.Frame();
		Assert.InRange(b.transform.localPosition.x, 150f, 230f);   // coming in from the right
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.LEFT, a.StateType);   // knocked off to the left
		Assert.True(a.transform.localPosition.x < 0f);
		for (int i = 0; i < 60; i++) EngineLoop.Frame();
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.CENTER, b.StateType);   // b has taken the centre
		Assert.Equal(0f, b.transform.localPosition.x);
		for (int i = 0; i < 60; i++) EngineLoop.Frame();
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.RIGHT, a.StateType);   // a comes back from the right
		for (int i = 0; i < 80; i++) EngineLoop.Frame();
		Assert.Equal(OnlineAccessEraser.STATE_TYPE.LEFT, b.StateType);   // and knocks b off in turn
	}
}
