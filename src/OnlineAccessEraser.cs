/*
 * Moves two linked objects in a handover loop along local x. Each FixedUpdate, a RIGHT object
 * slides 5 units left until it passes 0 and settles at the centre. A CENTER object leaves once its
 * oppornent, coming from the right, is below x 230. A LEFT object slides off until it is below
 * -600, then wraps to 600 as RIGHT.
 */
using UnityEngine;

public class OnlineAccessEraser : MonoBehaviour
{
    public STATE_TYPE StateType;

    // 0:左 1:右
    [SerializeField]
    private float num;

    [SerializeField]
    private OnlineAccessEraser oppornent;

    public Vector3 pos;

    float speed = 5;

    void Start()
    {
        pos = transform.localPosition;
        // Any num other than 0 starts off-screen right at x 600.
        if (num == 0)
        {
            pos.x = 0;
            StateType = STATE_TYPE.CENTER;
        }
        else
        {
            pos.x = 600;
            StateType = STATE_TYPE.RIGHT;
        }

        transform.localPosition = pos;
    }

    void FixedUpdate()
    {
        //センターに移動
        if (StateType == STATE_TYPE.RIGHT)
        {
            pos.x -= speed;

            if (pos.x < 0)
            {
                StateType = STATE_TYPE.CENTER;

                pos.x = 0;
            }
        }

        //画面左から画面右に移動
        if (StateType == STATE_TYPE.LEFT)
        {
            pos.x -= speed;

            if (pos.x < -600)
            {
                StateType = STATE_TYPE.RIGHT;

                pos.x = 600;
            }
        }

        //センターにいたら
        if (StateType == STATE_TYPE.CENTER)
        {
            //相手と一定距離まで近づいたら
            if (oppornent.pos.x < 230 && oppornent.StateType == STATE_TYPE.RIGHT)
            {
                // From 600, the arriving object needs 75 steps (600 − 375 = 225) to drop below
                // 230, so the centre object leaves while the other is still 46 steps from
                // settling.
                StateType = STATE_TYPE.LEFT;
            }
        }

        //座標更新
        transform.localPosition = pos;
    }

    public enum STATE_TYPE
    {
        RIGHT,

        //センター
        CENTER,

        LEFT,
    }
}
