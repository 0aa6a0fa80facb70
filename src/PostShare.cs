/*
 * Builds share text from Define.SHARE_TEXT, an optional extra line and the store URL, then sends
 * it to LINE as a URL-escaped link or posts it through Twitter.Post.
 */
using UnityEngine;

public class PostShare {

	public static void ToLINE(string _addText = "") {
		string text = string.Empty;
		// A non-empty extra line gets a newline so that the store URL starts on its own line.
		if (_addText != string.Empty) {
			_addText += System.Environment.NewLine;
		}
		text = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(text, System.Text.Encoding.UTF8));
	}

	public static void ToTwitter(string _addText = "", string _img_path = "") {
		string text = string.Empty;
		if (_addText != string.Empty) {
			_addText += System.Environment.NewLine;
		}
		text = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
		Twitter.Post(text, string.Empty, _img_path);
	}

}
