/*
 * Drives the matchmaking wait dialog. Show picks the plain or friend-match panel, restarts the
 * showTime clock and the ball animation, and may show a native ad; Hide undoes all three. Update
 * runs whether or not either panel is active, cycling the text and three dot sprites about every
 * 0.3 s and adding up showTime for GetShowTime.
 */
using UnityEngine;

public class OnlineAccessDialog : MonoBehaviour
{
    [SerializeField]
    private GameObject dialog;

    [SerializeField]
    private GameObject frame;

    [SerializeField]
    private SpriteRenderer[] loadingDot;

    /// <summary>
    /// テキスト
    /// </summary>
    [SerializeField]
    private TextMesh text2;

    /// <summary>
    /// アニメーション
    /// </summary>
    [SerializeField]
    private AccessAnimation accessAnimation;

    private int textAnimeNum = 0;

    private float textAnimeInterval = 0;

    private float showTime;

    /// <summary>
    /// 友達と対戦用の表示
    /// </summary>
    [SerializeField]
    private GameObject findDialog;

    private void Update()
    {
        showTime += Time.deltaTime;

        // The frame that resets the timer adds no time, so each step lasts a little over 0.3 s.
        // Four steps (0 to 3 dots) make one cycle of about 1.2 s.
        if (textAnimeInterval < 0.3f)
        {
            textAnimeInterval += Time.deltaTime;
        }
        else
        {
            textAnimeInterval = 0;

            if (textAnimeNum < 3)
            {
                textAnimeNum++;
            }
            else
            {
                textAnimeNum = 0;
            }

            if (textAnimeNum == 0)
            {
                for (int i = 0; i < loadingDot.Length; i++)
                {
                    loadingDot[i].gameObject.SetActive(false);
                }
                text2.text = "対戦相手を探しています";
            }

            if (textAnimeNum == 1)
            {
                // Steps 1 and 2 index dots 0 to 2 directly, so loadingDot needs at least three
                // entries.
                loadingDot[0].gameObject.SetActive(true);
                loadingDot[1].gameObject.SetActive(false);
                loadingDot[2].gameObject.SetActive(false);
                text2.text = "対戦相手を探しています.";
            }

            if (textAnimeNum == 2)
            {
                loadingDot[0].gameObject.SetActive(true);
                loadingDot[1].gameObject.SetActive(true);
                loadingDot[2].gameObject.SetActive(false);
                text2.text = "対戦相手を探しています..";
            }

            if (textAnimeNum == 3)
            {
                for (int i = 0; i < loadingDot.Length; i++)
                {
                    loadingDot[i].gameObject.SetActive(true);
                }
                text2.text = "対戦相手を探しています...";
            }
        }
    }

    public void Show(bool find = false)
    {
        if (!find)
        {
            dialog.SetActive(true);
            if (findDialog != null)
            {
                findDialog.SetActive(false);
            }
        }
        else
        {
            dialog.SetActive(false);
            if (findDialog != null)
            {
                findDialog.SetActive(true);
            }
        }

        showTime = 0;

        // Both calls return early if the animation is already running, so a repeated Show keeps
        // the current loop instead of restarting it.
        accessAnimation.Init();
        accessAnimation.StartAnimation();

        // The ad appears only when the network singleton's popNaiveAd flag is set and an AdManager
        // exists. Hide turns it off whenever an AdManager exists.
        if (SingletonCustom<NiftyNetwork>.Instance.popNaiveAd && AdManager.Instance != null)
        {
            AdManager.Instance.ShowNativeAd(1, true);
        }
    }

    public void Hide()
    {
        // 広告を非表示にする
        if (AdManager.Instance != null)
        {
            AdManager.Instance.ShowNativeAd(1, false);
        }

        dialog.SetActive(false);
        if (findDialog != null)
        {
            findDialog.SetActive(false);
        }

        accessAnimation.EndAnimation();
    }

    /// <summary>
    /// This checks only the main panel, so after Show(true) it returns false even while findDialog
    /// is visible.
    /// </summary>
    public bool IsShow()
    {
        return dialog.activeSelf;
    }

    /// <summary>
    /// Returns the seconds since the last Show, as counted in Update.
    /// </summary>
    public float GetShowTime()
    {
        return showTime;
    }
}
