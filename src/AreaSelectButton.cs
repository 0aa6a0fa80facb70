/*
 * Wires one area select button so a click reports the button's stored number to a caller-supplied
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

// ==============================================
// AreaSelectButton

// 概要：エリアセレクトボタンスクリプト
//		 
// ==============================================

public class AreaSelectButton : MonoBehaviour
{
    /// <summary>
    /// The second argument tells the handler whether the call is an automatic start-up selection;
    /// clicks from this button always pass false.
    /// </summary>
    public delegate void ButtonCallBack(int _no, bool _start);

    //	フレーム
    [SerializeField, Header("フレーム")]
    private tk2dButtonController frame;

    //	ナンバー
    private int buttonNo;

    //	=================================
    //	データセット
    //	引数：	番号
    //			決定ボタンを押したときのコールバック
    //	=================================
    public void SetData(int _no, ButtonCallBack _buttonCallBack, bool _unlock)
    {
        buttonNo = _no;

        //	ボタン決定

        frame.RemoveClickEvent(null);
        // The closure reads the buttonNo field when the click happens, so a later SetData call
        // changes the number that is reported.
        frame.AddClickEvent(delegate () { _buttonCallBack(buttonNo, false); });
    }

    //	=================================
    //	ボタン情報を返す
    //	=================================
    public tk2dButtonController Button()
    {
        return frame;
    }
}
