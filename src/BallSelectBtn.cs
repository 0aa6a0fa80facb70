/*
 * Sets up one ball select button: it shows the ball's thumbnail sprite and reports clicks through
 * a callback. SetData stores the button index and the ball number, looks up the thumbnail's
 * texture number through BallListManager, and registers a click handler. IsUnlock reports every
 * button as unlocked.
 */
using UnityEngine;

// ==============================================
// BallSelectBtn

// 概要：ボールセレクトボタンスクリプト
//		 
// ==============================================

public class BallSelectBtn : MonoBehaviour 
{
    /// <summary>
    /// Receives the button's position index and the ball number it shows.
    /// </summary>
    public delegate void BtnCallBack(int _no, int _ballNo);
    //	表示メッシュ
    [SerializeField, Header("表示メッシュ")]
    private Mesh showMesh;

    //	表示マテリアル
    private Material showMaterial;

    //	フレーム
    [SerializeField, Header("フレーム")]
    private tk2dButtonController frame;

    //	ボールサムネイル
    [SerializeField, Header("ボールサムネイル")]
    private tk2dSprite ballThumbnail;

    //	ボタンナンバー
    private int btnNo;

    //	ナンバー
    private int no;

    //	ボタンコールバック
    private BtnCallBack btnCallBack;

    //	表示サイズ
    private Vector3 SHOW_SIZE = new Vector3(150.0f,150.0f,150.0f);

    //	プレビュー時回転角
    private Vector3 PREVIEW_ANGLE = new Vector3(26.708f,33.158f,-36.481f);

    //	テクスチャ名ベース
    private string ballTexNameBase = "Thumbnail_Ball_";

    //	中心位置補正
    private Vector3 centerPosCorr = new Vector3(0.0f, 0.0f, -100.0f);
    //アウトライン幅
    [SerializeField, Header("ボールアウトライン幅")]
    private float ballOutLineWidth = 1000;
    //	=================================
    //	データセット
    //	引数：	番号
    //			デッキナンバー
    //	=================================
    public void SetData( int _btnNo , int _no , BtnCallBack _btnCallBack , bool _unlock = true )
    {
        // Two numbers are kept: btnNo is the button's slot in the list and no is the ball it
        // represents.
        btnNo = _btnNo;
        no = _no;

        // The sprite name comes from BallListManager's texture number for the ball, not from the
        // ball number itself.
        ballThumbnail.SetSprite(ballTexNameBase + SingletonCustom<BallListManager>.Instance.GetTexNo(no)); //フォトショップでの画像名インスペクター上では間違っているから

        frame.RemoveClickEvent(null);
        // The handler reads the btnNo and no fields at click time, so repeating SetData retargets
        // the same button.
        frame.AddClickEvent(delegate() { _btnCallBack(btnNo, no); });
    }

    //	=================================
    //	ロック解除のためのデータセット
    //	引数：	アンロックフラグ
    //	=================================
    public void SetUnlockData(bool _unlock)
    {
    }

    //	=================================
    //	アンロック状態にする
    //	=================================
    public void Unlock()
    {
    }

    //	=================================
    //	アンロック状態かどうか取得
    //	=================================
    public bool IsUnlock()
    {
        // Returns true in every case.
        return true;
    }

    //	=================================
    //	ボタン情報を返す
    //	=================================
    public tk2dButtonController Button()
    {
        return frame;
    }
}
