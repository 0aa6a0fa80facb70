/*
 * Shows an FPS counter and a debug text line when the mDebugTool flag is on; otherwise it hides
 * itself and both texts at start and skips all work.
 */
using UnityEngine;

public class DebugTool : SingletonCustom<DebugTool>
{
    public bool mDebugTool;

    private float mOldTime;
    private int mFrame;
    private const float INTERVAL = 0.5f;

    public tk2dTextMesh mFPS;

    public tk2dTextMesh mDebugText;
    // Start is called before the first frame update
    void Start()
    {
        // The flag is read only here and in Update, so changing it later does not show or hide the
        // objects again.
        gameObject.SetActive(mDebugTool);
        mFPS.gameObject.SetActive(mDebugTool);
        mDebugText.gameObject.SetActive(mDebugTool);

        //FPSの計測
        mOldTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        if (!mDebugTool)
        {
            return;
        }
        mFrame++;
        // Uses unscaled real time, so the reading is not affected by Time.timeScale.
        var nowTime = Time.realtimeSinceStartup - mOldTime;
        if (nowTime >= INTERVAL)
        {
            // Averages over about half a second; 30 frames in 0.5 seconds shows 60. The counter
            // then restarts.
            mFPS.text = "FPS : "+((float)mFrame / nowTime);
            mOldTime = Time.realtimeSinceStartup;
            mFrame = 0;
        }
    }

    /// <summary>
    /// Replaces the whole debug line; it does not append.
    /// </summary>
    public void SetDebugText(string _text)
    {
        mDebugText.text = _text;
    }
}
