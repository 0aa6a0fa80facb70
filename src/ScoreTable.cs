/*
 * Fills the score board: both school names, one score sprite per set for up to three sets, gold
 * sprites for set winners, and a dark fade over sets that were not played. In pause mode only the
 * sets up to the current one are shown, and only finished sets get gold. Set wins and draws are
 * counted to decide whether the fade covers one set or two.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// スコアテーブル
/// </summary>
public class ScoreTable : MonoBehaviour
{
    /// <summary>
    /// 不要セット黒フェード表示
    /// </summary>
    [SerializeField, Header("不要セット黒フェード表示")]
    private tk2dSlicedSprite setFadeSprite;

    /// <summary>
    /// ３セット用スラッシュ
    /// </summary>
    [SerializeField, Header("３セット用スラッシュ")]
    private GameObject slashSetThree;

    /// <summary>
    /// 学校名テキスト
    /// </summary>
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro[] schoolNameText = new TextMeshPro[2];

    /// <summary>
    /// プレイヤー0スコア
    /// </summary>
    [SerializeField, Header("プレイヤー0スコア")]
    private tk2dSpriteController[] scorePlayer0 = new tk2dSpriteController[3];

    /// <summary>
    /// プレイヤー1スコア
    /// </summary>
    [SerializeField, Header("プレイヤー1スコア")]
    private tk2dSpriteController[] scorePlayer1 = new tk2dSpriteController[3];

    /// <summary>
    /// スコアデータ設定
    /// </summary>
    /// <param name="_isPause">ポーズフラグ</param>
    public void SettingScoreData(bool _isPause = false)
    {
        schoolNameText[0].text = SchoolData.GetCommonSchoolName(0, false, GameSaveData.MainGameMode.NONE);
        schoolNameText[1].text = SchoolData.GetCommonSchoolName(1, false, GameSaveData.MainGameMode.NONE);
        int selectSetNum = GameSaveData.GetSelectSetNum();
        int nowSetCount = CAC.MGM.SetNo;
        const int MAX_SET_NUM = 3;
        int team0WinCount = 0;
        int team1WinCount = 0;
        int drawCount = 0;
        for (int cnt = 0; cnt < MAX_SET_NUM; cnt++)
        {
            // In pause mode, sets with an index below nowSetCount count as finished. Example:
            // pausing at SetNo 1 shows sets 0 and 1, and only set 0 can turn gold.
            int dispSetCount = _isPause ? nowSetCount + 1 : selectSetNum;
            scorePlayer0[cnt].gameObject.SetActive(cnt < dispSetCount);
            scorePlayer1[cnt].gameObject.SetActive(cnt < dispSetCount);
            // Sets beyond the selected count are neither scored nor given a new texture.
            if (cnt >= selectSetNum)
            {
                continue;
            }
            
            int setScore0 = CAC.GUM.GetSetScore(cnt, 0, false);
            int setScore1 = CAC.GUM.GetSetScore(cnt, 1, false);
            // A score of 3 gives the texture "point_3"; a set winner gets "point_3_gold".
            string textureName0 = "point_" + setScore0.ToString();
            string textureName1 = "point_" + setScore1.ToString();

            // 勝利チームは金色アニメーションで表示
            if (!_isPause || cnt < nowSetCount)
            {
                if (setScore0 > setScore1)
                {
                    textureName0 += "_gold";
                    ++team0WinCount;
                }
                else if (setScore1 > setScore0)
                {
                    textureName1 += "_gold";
                    ++team1WinCount;
                }
                else
                {
                    // A draw is counted only while neither team has 2 wins yet.
                    if (team0WinCount != 2 &&
                        team1WinCount != 2)
                    {
                        // どちらも2勝していない時の引き分けを数える
                        ++drawCount;
                    }
                }
            }
            
            // ポイントアニメーション
            scorePlayer0[cnt].TextureName = textureName0;
            scorePlayer1[cnt].TextureName = textureName1;
        }

        // In a one-set match the fade always uses the fixed position (214, −56) and size 244 ×
        // 250.
        if (selectSetNum == 1)
        {
            // 1セットで試合終了
            setFadeSprite.transform.localPosition = new UnityEngine.Vector3(
                214.0f,
                -56.0f,
                -8.0f);
            setFadeSprite.dimensions = new UnityEngine.Vector2(
                244.0f,
                250.0f);
            setFadeSprite.gameObject.SetActive(true);
        }
        else
        {
            // 3本先取で試合終了
            if (drawCount == 0 &&
                ((team0WinCount == 2 &&
                team1WinCount == 0) ||
                (team1WinCount == 2 &&
                team0WinCount == 0)))
            {
                // 2本で試合終了
                setFadeSprite.transform.localPosition = new UnityEngine.Vector3(
                    275.0f,
                    -56.0f,
                    -8.0f);
                // This applies only to a 2–0 result with no drawn set. Example: winning sets 0 and
                // 1 with no draw hides the third set and narrows the fade to 244 × 125. A draw
                // followed by two wins keeps drawCount at 1, so the fade is turned off instead.
                setFadeSprite.dimensions = new UnityEngine.Vector2(
                    244.0f,
                    125.0f);
                setFadeSprite.gameObject.SetActive(true);
                scorePlayer0[2].gameObject.SetActive(false);
                scorePlayer1[2].gameObject.SetActive(false);
                // The slash object is optional and is shown only when it has been assigned.
                if (slashSetThree != null)
                {
                    slashSetThree.SetActive(true);
                }
            }
            else
            {
                // 3本で試合終了
                setFadeSprite.gameObject.SetActive(false);
            }
        }
    }
}
