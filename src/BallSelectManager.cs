/*
 * Shows the selected ball on a rotatable preview that the player can drag. SetNo loads the ball's
 * material, orientation and speed label and resets the rotation root. After that, Update rotates
 * the root each frame, either from touch drags that began inside hitCheckArea or by slow automatic
 * spinning. Automatic spinning starts after a one second pause, stops for good once the player
 * touches the area, and comes back only on the next SetNo.
 */
using UnityEngine;
using TMPro;

// ==============================================
// BallSelectManager

// 概要：ボールセレクト管理スクリプト
//		 
// ==============================================

public class BallSelectManager : MonoBehaviour 
{
    //	バット回転操作ルート
    [SerializeField, Header("バット回転操作ルート")]
    private Transform rootBatOperation;

    //	プレイヤーオブジェクト
    [SerializeField, Header("プレイヤーオブジェクト")]
    private MeshRenderer obj;

    //	セレクトナンバー
    private int selectNo;

    //	回転間隔時間
    private float rotIntervalTime;

    //	タッチ範囲
    [SerializeField, Header("タッチ範囲")]
    private GameObject hitCheckArea;

    //	スピード
    [SerializeField, Header("スピード")]
    private TextMeshPro speedText;

    //	タッチフラグ
    private bool isTouch;

    //	自動回転フラグ
    private bool isAutoRot;

    //	回転速度
    [SerializeField, Header("回転速度")]
    private float ROT_SPEED = 0.5f;
    //アウトライン幅
    [SerializeField, Header("ボールアウトライン幅")]
    private float ballOutLineWidth = 2800;
    //	=================================
    //	セレクトナンバー設定
    //	=================================
    public void SetNo(int _no,int _nowUerNo)
    {
        // The value returned later by GetSelectNo.
        selectNo = _no;

        // Automatic rotation waits this many seconds before it starts.
        rotIntervalTime = 1.0f;
        // The drag and spin rotation on the root is cleared, so each ball starts from the same
        // view.
        rootBatOperation.SetEulerAngles(0.0f, 0.0f, 0.0f);

        obj.material = SingletonCustom<BallListManager>.Instance.GetMaterial(selectNo);
        // The outline width is applied after the material is assigned, so it lands on the material
        // the renderer now uses.
        obj.material.SetFloat("_Outline", ballOutLineWidth);
        // Each ball has its own display orientation from BallListManager, set on the object itself
        // rather than on the rotation root.
        obj.transform.rotation = Quaternion.Euler(SingletonCustom<BallListManager>.Instance.GetShowRot(selectNo));

        // The ball's speed type is the index into both the name table and the color table, so the
        // two arrays must cover the same range.
        speedText.text = GameDataParams.BALL_SPEED_TYPE_NAME[ SingletonCustom<BallListManager>.Instance.GetSpeed(selectNo) ];
        speedText.color = GameDataParams.BALL_SPEED_TYPE_COLOR[ SingletonCustom<BallListManager>.Instance.GetSpeed(selectNo) ];

        // Turned back on here only, because touching the area turns it off.
        isAutoRot = true;
    }

    //	=================================
    //	更新
    //	=================================
    void Update () 
    {
        //	タッチ判定取得

        if( SingletonCustom<TouchManager>.Instance.TouchFlg(0) )
        {
            // A touch starts a drag only if it hits hitCheckArea. Once started, the drag continues
            // while the finger is held down, even after it leaves the area, because the flag is
            // cleared only on release.
            if( SingletonCustom<TouchManager>.Instance.CheckHitObject( hitCheckArea, 0 ) )
            {
                isTouch = true;
                isAutoRot = false;
            }
        }else{
            isTouch = false;
        }

        //	タッチ時の回転

        if( isTouch )
        {
            // Vertical drag turns the ball about world x and horizontal drag about world y with
            // the sign reversed; a drag of 10 to the right turns it -10 degrees about y.
            CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
            CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            CalcManager.mCalcVector3.z = 0.0f;

            rootBatOperation.Rotate(CalcManager.mCalcVector3, Space.World);
        }

        //	自動回転

        if( isAutoRot )
        {
            // Counts down the one second delay from SetNo; returning here skips the spin for that
            // frame.
            if( rotIntervalTime >= 0.0f )
            {
                rotIntervalTime -= Time.deltaTime;
                return;
            }
            // ROT_SPEED is in degrees per second about world y, so 0.5 turns about 30 degrees a
            // minute.
            rootBatOperation.Rotate(0.0f, ROT_SPEED * Time.deltaTime, 0.0f, Space.World);
        }
    }

    //	=================================
    //	番号取得
    //	=================================
    public int GetSelectNo()
    {
        return selectNo;
    }
}
