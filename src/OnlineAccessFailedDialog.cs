/*
 * Shows a connection-failure popup whose frame scales in from zero over 0.2 s. For DISCONNECT,
 * ShowInvoke then sets Time.timeScale to 0 once the pop-in has finished. Hide shrinks the frame
 * and, 0.3 s later, deactivates the dialog and sends the TITLE and DISCONNECT cases to the title
 * screen.
 */
using UnityEngine;

public class OnlineAccessFailedDialog : MonoBehaviour
{
    [SerializeField]
    private Scene_Online sceneOnline;

    [SerializeField]
    private GameObject dialog;

    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private TextMesh btText;

    public FAILED_TYPE FailedType;
    public enum FAILED_TYPE
    {
        NONE,
        TITLE,
        DISCONNECT,
    }

    void Start()
    {
    }

    public void Show( FAILED_TYPE type )
    {
		FailedType = type;

        dialog.SetActive(true);

        frame.transform.localScale = new Vector3(0, 0, frame.transform.localScale.z);
        iTween.ScaleTo(frame, iTween.Hash(
            "x", 1,
            "y", 1,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));

        if (FailedType == FAILED_TYPE.DISCONNECT)
        {
            // The delay matches the 0.2 s scale tween, so the tween finishes before the game is
            // paused.
            Invoke("ShowInvoke", 0.2f);
        }
    }

    public void ShowInvoke()
    {
        Time.timeScale = 0;
    }

    public void ClickHide()
    {
        // コールバック　ポーズ戻す

        Time.timeScale = 1;

        //サウンド再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Time scale is restored before Hide because the shrink tween and the Invoke delay run on
        // scaled time and would not advance while it is 0.
        Hide();
    }

    public void Hide()
    {
        iTween.ScaleTo(frame, iTween.Hash(
            "x", 0,
            "y", 0,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        // The 0.3 s delay leaves a margin after the 0.2 s shrink before the dialog is deactivated.
        Invoke("HideInvoke", 0.3f);
    }

    public void HideInvoke()
    {
        dialog.SetActive(false);

        // NONE only closes the dialog and stays in the scene.
        if (FailedType == FAILED_TYPE.TITLE || FailedType == FAILED_TYPE.DISCONNECT)
        {
            sceneOnline.ToTitle();
        }
    }
}
