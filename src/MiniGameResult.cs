/*
 * Shows the mini game result. ShowResult reads the round total from Scene_MiniGame and adds it to
 * the saved points. It then picks a face, a spoken line and a voice clip by score band and turns
 * on the result panel, and bands from 500 up also start the win effects. Start and OnEnable hide
 * the panel whenever the component becomes active, and OnDisable clears the character's word
 * bubble. The title button goes to the title scene unless a fade is in progress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MiniGameResult : MonoBehaviour
{
    [SerializeField,Header("リザルトオブジェクト")] GameObject resultObj = null;
    [SerializeField, Header("スコアテキスト")] TextMeshPro scoreText = null;
    [SerializeField, Header("キャラアンカー")] Transform charaAnchor = null;
    [SerializeField, Header("所持ポイントテキスト")] TextMeshPro pointText = null;
    [SerializeField, Header("Scene_MiniGame")] Scene_MiniGame scene_MiniGame = null;
    [SerializeField, Header("紙吹雪エフェクト")] ParticleSystem confettiEffect = null;
    [SerializeField, Header("クラッカーエフェクト")] ParticleSystem crackerEffect = null;

    /// <summary>
    /// Praise lines for totals of 500 and above. ShowResult pairs index n with voice clip GOOD_n,
    /// so reordering this list pairs the text with different clips.
    /// </summary>
    string[] goodWordList = new string[]{
        "パーフェクト！",
        "絶好調！",
        "余裕だぜ！",
        "よっしゃあ！",
        "やったぜ！",
        "決まったぜ！",
        "よし！",
        "ラッキー！",
    };

    /// <summary>
    /// Consolation lines for totals below 300. Index n is paired with voice clip BAD_n in
    /// ShowResult.
    /// </summary>
    string[] badWordList = new string[]{
        "ドンマイ！",
        "残念…",
        "次は外さない！",
        "そんなあ〜…",
        "まじかよ！"
    };

    void Start()
    {
        HideResult();
    }

    /// <summary>
    /// Reuses Start so the panel is hidden again each time the object is re-enabled, not only on
    /// first activation.
    /// </summary>
    private void OnEnable() {
        Start();
    }

    /// <summary>
    /// Hides the word bubble that ShowResult put up, so it does not stay on screen after this
    /// component goes inactive.
    /// </summary>
    private void OnDisable() {
        SingletonCustom<CharacterManager>.Instance.HideWord();
    }

    public void ShowResult()
    {
        // GetTotalPoint sums the hit targets with a floor of 50 and is recomputed on each call
        // here, so the shown, saved and band-tested values come from separate calls.
        scoreText.text = "<color=#FFE648>" + scene_MiniGame.GetTotalPoint() + "<size=750>P</color> 獲得!";
        // Adds the round total to the saved balance before the balance is read back for display
        // below.
        GameSaveData.AddHavePoint(scene_MiniGame.GetTotalPoint(),true);
        pointText.text = GameSaveData.GetHavePoint() + " P";

        //リザルトによるキャラアニメーション
        int resultAnimNo = 0;
        // Score bands are checked top to bottom: up to 199, 200–299, 300–499, 500–699, 700–999,
        // 1000–1499, and 1500 or more.
        CharacterManager.FaceType faceType = CharacterManager.FaceType.NORMAL;
        if (scene_MiniGame.GetTotalPoint() <= 199)
        {
            faceType = CharacterManager.FaceType.SP_3;

            // Integer Random.Range excludes its maximum, so this picks 1 to 4 and the first line
            // is not used in this band. The switch plays the BAD clip with the same number.
            resultAnimNo = UnityEngine.Random.Range(1, badWordList.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(badWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                    break;
                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
                    break;
                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_4);
                    break;
            }
        }
        else if (scene_MiniGame.GetTotalPoint() <= 299)
        {
            faceType = CharacterManager.FaceType.SP_2;
            // Picks any of the five lines, 0 to 4, and plays the matching BAD clip.
            resultAnimNo = UnityEngine.Random.Range(0, badWordList.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(badWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                    break;
                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
                    break;
                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_4);
                    break;
            }
        }
        else if (scene_MiniGame.GetTotalPoint() <= 499)
        {
            // This middle band uses one fixed line and voice, with no random pick and no win
            // effects.
            faceType = CharacterManager.FaceType.NORMAL;
            SingletonCustom<CharacterManager>.Instance.ShowWord("まぁまぁだな");
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.NORMAL_0);
        }
        else if (scene_MiniGame.GetTotalPoint() <= 699)
        {
            faceType = CharacterManager.FaceType.SP_0;
            // Picks 3 to 7. For example, a total of 650 lands here with face SP_0, and a roll of 5
            // shows the sixth praise line and plays GOOD_5.
            resultAnimNo = UnityEngine.Random.Range(3, goodWordList.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(goodWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;
                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
                    break;
                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_4);
                    break;
                case 5:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_5);
                    break;
                case 6:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_6);
                    break;
                case 7:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_7);
                    break;
            }
            PlayWinEffect();
        }
        else if (scene_MiniGame.GetTotalPoint() <= 999)
        {
            faceType = CharacterManager.FaceType.SP_1;
            // Same pick as the band above; only the face differs.
            resultAnimNo = UnityEngine.Random.Range(3, goodWordList.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(goodWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;
                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
                    break;
                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_4);
                    break;
                case 5:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_5);
                    break;
                case 6:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_6);
                    break;
                case 7:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_7);
                    break;
            }
            PlayWinEffect();
        }
        else if (scene_MiniGame.GetTotalPoint() < 1500)
        {
            faceType = CharacterManager.FaceType.SP_1;
            // Picks 1 or 2, the second and third praise lines.
            resultAnimNo = UnityEngine.Random.Range(1, 3);
            SingletonCustom<CharacterManager>.Instance.ShowWord(goodWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;
            }
            PlayWinEffect();
        }
        else
        {
            faceType = CharacterManager.FaceType.SP_1;
            // Picks 0 or 1, the first two praise lines.
            resultAnimNo = UnityEngine.Random.Range(0, 2);
            SingletonCustom<CharacterManager>.Instance.ShowWord(goodWordList[resultAnimNo]);
            switch (resultAnimNo)
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
                    break;
                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
                    break;
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;
            }
            PlayWinEffect();
        }
        // Shows the character at the result anchor with the chosen face after its line is set. The
        // panel is activated last.
        SingletonCustom<CharacterManager>.Instance.Show(1, charaAnchor.position, faceType,1.1f); 
        resultObj.SetActive(true);
    }

    /// <summary>
    /// Starts both particle systems and plays the cracker sound twice, the second call passing
    /// extra playback arguments.
    /// </summary>
    public void PlayWinEffect()
    {
        confettiEffect.Play();
        crackerEffect.Play();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER,false,0f,1f,1,0.425f);
    }

    /// <summary>
    /// Stops the confetti and cracker particles started by PlayWinEffect.
    /// </summary>
    public void StopWinEffect()
    {
        confettiEffect.Stop();
        crackerEffect.Stop();
    }

    public void HideResult()
    {
        resultObj.SetActive(false);
    }

    /// <summary>
    /// Ignores presses while the scene manager reports a fade, so a transition already underway is
    /// not started again.
    /// </summary>
    public void ClickTitleButton() {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
