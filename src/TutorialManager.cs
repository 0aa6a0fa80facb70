/*
 * Runs the tutorial as one linear script: tutorialIdx indexes TutorialTextData.arrayText, and each
 * ClickTutorial call advances it, sets the guide's expression, text, voice and animation, and at
 * certain indices hides the guide and arms one IsWait flag after staging the match for that
 * exercise. TutorialCharacter reads those flags and calls CallNextTutorial when the exercise is
 * done, or CheckActionReset on a failed attempt, which pauses, fades and restages it. Moving past
 * the last text, or skipping, saves completion and loads the title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonCustom<TutorialManager>
{
	/// <summary>
	/// One flag per interactive exercise; ClickTutorial sets each at its start index and
	/// CallNextTutorial clears it.
	/// </summary>
	public bool IsWaitBasicMove { get; set; }
	public bool IsWaitPass { get; set; }
	public bool IsWaitShoot { get; set; }
	public bool IsWaitGauge { get; set; }
	public bool IsWaitSuper { get; set; }
	public bool IsWaitCatch { get; set; }

	[SerializeField, Header("操作アニメ")] Animator animator;
	[SerializeField, Header("指カーソル")] tk2dSprite spCursor;
	[SerializeField, Header("チュートリアル用アンカー")] GameObject tutorialAnchor;
	[SerializeField, Header("チュートリアル用タッチブロック")] GameObject tutorialTouchBlock;
	[SerializeField, Header("チュートリアル用フェード")] GameObject tutorialFade;

	/// <summary>
	/// Current position in arrayText; 0 after Init, 38 the last valid index.
	/// </summary>
	int tutorialIdx;
	[SerializeField, Header("必殺技ゲージ")] SuperGauge superGauge;
	[SerializeField, Header("必殺技ゲージ用ボタン")] GameObject superGaugeButton;

	/// <summary>
	/// Non-null while _CheckActionReset runs, so only one restaging happens at a time.
	/// </summary>
	Coroutine resetActionCoroutine;

	public void Init()
	{
		SchoolData.SetSelectSchoolNo(0, 0, true);
		SchoolData.SetSelectSchoolNo(1, 1, true);

		// The fade, the guide and the first line appear one second after Init.
		WaitAfterExec(1f, () =>
		{
			tutorialFade.SetActive(true);
			SingletonCustom<CharacterManager>.Instance.Show(0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_1);
			tutorialIdx = 0;
			SingletonCustom<CharacterManager>.Instance.ShowWord(TutorialTextData.arrayText[tutorialIdx], 0.5f);
		});
	}

	/// <summary>
	/// Ignores the position and always allows the smash chance.
	/// </summary>
	public bool CheckSmashChance(Vector3 _pos_ball)
	{
		return true;
	}

	public void ClickTutorial()
	{
		// The index moves before the bounds check: with 39 texts, reaching 39 takes the finishing
		// branch instead of showing a line.
		tutorialIdx++;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (tutorialIdx < TutorialTextData.arrayText.Length)
		{
			// Only picks the guide's expression; literals such as 04 are plain decimal in C#, so
			// case 04 is index 4.
			switch (tutorialIdx)
			{
				default:
					SingletonCustom<CharacterManager>.Instance.Show(0, tutorialAnchor.transform.position, CharacterManager.FaceType.NORMAL, 1f, false);
					break;

				case 15:
				case 19:
				case 30:
				case 35:
					SingletonCustom<CharacterManager>.Instance.Show(0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_0, 1f, false);
					SingletonCustom<CharacterManager>.Instance.HideEffect();
					break;

				case 04:
				case 06:
				case 12:
				case 20:
				case 24:
				case 32:
				case 33:
				case 38:
					SingletonCustom<CharacterManager>.Instance.Show(0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_1, 1f, false);
					break;

				case 29:
					SingletonCustom<CharacterManager>.Instance.Show(0, tutorialAnchor.transform.position, CharacterManager.FaceType.SP_3, 1f, false);
					break;
			}
			SingletonCustom<CharacterManager>.Instance.ShowWord(TutorialTextData.arrayText[tutorialIdx], 0f);

			// Exercises begin at 5 (move), 11 (pass), 14 (shoot), 19 (gauge tap), 23 (super shot)
			// and 34 (catch); each index right after one plays a voice or nothing.
			switch (tutorialIdx)
			{
				case 02:
					animator.Play("AnimTutorial_0");
					animator.gameObject.SetActive(true);
					break;
				case 03:
					animator.SetBool("isNext0", true);
					break;
				case 04:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_8);
					break;
				// Hiding the blocker, fade, animation and guide hands control to the player; the
				// last-catcher mark set here is cleared when the move exercise ends.
				case 05:
					tutorialTouchBlock.SetActive(false);
					tutorialFade.SetActive(false);
					animator.gameObject.SetActive(false);
					SingletonCustom<CharacterManager>.Instance.Hide();
					SingletonCustom<CharacterManager>.Instance.HideWord();
					CAC.Ball.SetLastCatchChara(CAC.MCM.GetControlChara(0));
					IsWaitBasicMove = true;
					break;
				case 06:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_1);
					break;

				case 08:
					animator.gameObject.SetActive(true);
					animator.Play("AnimTutorial_2");
					break;
				case 09:
					animator.SetBool("isNext1", true);
					break;
				case 11:
					tutorialTouchBlock.SetActive(false);
					tutorialFade.SetActive(false);
					animator.gameObject.SetActive(false);
					SingletonCustom<CharacterManager>.Instance.Hide();
					SingletonCustom<CharacterManager>.Instance.HideWord();
					IsWaitPass = true;
					PassCheckInit();
					break;
				case 12:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_2);
					break;

				case 13:
					animator.gameObject.SetActive(true);
					animator.Play("AnimTutorial_3");
					break;
				case 14:
					tutorialTouchBlock.SetActive(false);
					tutorialFade.SetActive(false);
					animator.gameObject.SetActive(false);
					SingletonCustom<CharacterManager>.Instance.Hide();
					SingletonCustom<CharacterManager>.Instance.HideWord();
					IsWaitShoot = true;
					ShootCheckInit();
					break;
				case 15:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_4);
					break;

				case 17:
					animator.gameObject.SetActive(true);
					animator.Play("AnimTutorial_4");
					SuperGaugeViewFront();
					break;
				case 18:
					CAC.MCM.TutorialGaugeMax();
					break;
				// Unlike the other exercises, the gauge step keeps the guide shown and turns the
				// touch blocker and gauge button on, and it ends through SuperGaugeTap.
				case 19:
					GaugeCheckInit();
					IsWaitGauge = true;
					break;
				// SuperGaugeViewBack undoes the raised gauge layout applied at step 17.
				case 23:
					tutorialTouchBlock.SetActive(false);
					tutorialFade.SetActive(false);
					animator.gameObject.SetActive(false);
					SingletonCustom<CharacterManager>.Instance.Hide();
					SingletonCustom<CharacterManager>.Instance.HideWord();
					SuperGaugeViewBack();
					IsWaitSuper = true;
					SuperCheckInit();
					break;
				case 24:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_3);
					break;

				case 28:
					animator.gameObject.SetActive(true);
					animator.Play("AnimTutorial_5");
					break;
				case 33:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_8);
					break;
				case 34:
					tutorialTouchBlock.SetActive(false);
					tutorialFade.SetActive(false);
					animator.gameObject.SetActive(false);
					SingletonCustom<CharacterManager>.Instance.Hide();
					SingletonCustom<CharacterManager>.Instance.HideWord();
					IsWaitCatch = true;
					CatchCheckInit();
					break;
				case 35:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_10);
					break;

				case 38:
					SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_11);
					break;
			}
		}
		else
		{
			// End of the script: completion is saved before the scene change.
			GameSaveData.SetTutorial(true);
			tutorialTouchBlock.SetActive(false);
			tutorialFade.SetActive(false);
			SingletonCustom<CharacterManager>.Instance.Hide();
			SingletonCustom<CharacterManager>.Instance.HideWord();
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
		}
	}

	/// <summary>
	/// Every flag is checked in order and each is cleared only after ClickTutorial, so a flag set
	/// inside that call would also be handled here; the step after each exercise sets none, so one
	/// call advances exactly one step.
	/// </summary>
	public void CallNextTutorial()
	{
		if (IsWaitBasicMove)
		{
			CAC.Ball.SetLastCatchChara(null);
			tutorialFade.SetActive(true);
			ClickTutorial();
			IsWaitBasicMove = false;
			Debug.Log("IsWaitBasicMove");
		}
		if (IsWaitPass)
		{
			tutorialFade.SetActive(true);
			ClickTutorial();
			IsWaitPass = false;
			Debug.Log("IsWaitPass");
		}
		if (IsWaitShoot)
		{
			tutorialFade.SetActive(true);
			ClickTutorial();
			IsWaitShoot = false;
			Debug.Log("IsWaitShoot");
		}
		if (IsWaitGauge)
		{
			// The gauge exercise hides the blocker and gauge button instead of turning the fade
			// on.
			tutorialTouchBlock.SetActive(false);
			superGaugeButton.SetActive(false);
			ClickTutorial();
			IsWaitGauge = false;
			Debug.Log("IsWaitGauge");
		}
		if (IsWaitSuper)
		{
			tutorialFade.SetActive(true);
			ClickTutorial();
			IsWaitSuper = false;
			Debug.Log("IsWaitSuper");
		}
		if (IsWaitCatch)
		{
			tutorialFade.SetActive(true);
			ClickTutorial();
			IsWaitCatch = false;
			Debug.Log("IsWaitCatch");
		}
	}

	/// <summary>
	/// Repeat calls during a running reset are ignored.
	/// </summary>
	public void CheckActionReset()
	{
		if (resetActionCoroutine == null)
			resetActionCoroutine = StartCoroutine(_CheckActionReset());
	}

	private IEnumerator _CheckActionReset()
	{
		CAC.MGM.TutorialGameActive(false);
		SingletonCustom<GameUiManager>.Instance.Fade(1f, 0.5f);

		yield return new WaitForSeconds(1f);

		// After the one-second fade the active exercise is staged again; the super exercise also
		// refills the gauge through TutorialGaugeMax, as step 18 did before it began.
		if (IsWaitPass)
			PassCheckInit();
		if (IsWaitShoot)
			ShootCheckInit();
		if (IsWaitSuper)
		{
			CAC.MCM.TutorialGaugeMax();
			SuperCheckInit();
		}
		if (IsWaitCatch)
			CatchCheckInit();
		CAC.FM.TutorialCameraPosReset();
		CAC.MGM.TutorialGameActive(true);
		resetActionCoroutine = null;

		yield break;
	}

	/// <summary>
	/// Pass, shoot and super staging are identical: characters reset, play resumed, last thrower
	/// cleared so TutorialCharacter's pass check needs a new throw, and TutorialPickUpBall called
	/// with 0.
	/// </summary>
	public void PassCheckInit()
	{
		CAC.MCM.TutorialCharaReset();
		CAC.MGM.TutorialGameActive(true);
		CAC.Ball.SetLastThrowChara(null);
		CAC.MCM.TutorialPickUpBall(0);
	}

	public void ShootCheckInit()
	{
		CAC.MCM.TutorialCharaReset();
		CAC.MGM.TutorialGameActive(true);
		CAC.Ball.SetLastThrowChara(null);
		CAC.MCM.TutorialPickUpBall(0);
	}

	public void GaugeCheckInit()
	{
		tutorialTouchBlock.SetActive(true);
		superGaugeButton.SetActive(true);
	}

	public void SuperCheckInit()
	{
		CAC.MCM.TutorialCharaReset();
		CAC.MGM.TutorialGameActive(true);
		CAC.Ball.SetLastThrowChara(null);
		CAC.MCM.TutorialPickUpBall(0);
	}

	/// <summary>
	/// Same staging as the other exercises, but TutorialPickUpBall gets 1 rather than 0.
	/// </summary>
	public void CatchCheckInit()
	{
		CAC.MCM.TutorialCharaReset();
		CAC.MGM.TutorialGameActive(true);
		CAC.Ball.SetLastThrowChara(null);
		CAC.MCM.TutorialPickUpBall(1);
	}

	/// <summary>
	/// Only acts during the gauge exercise: it toggles the super shot on the gauge, then advances.
	/// </summary>
	public void SuperGaugeTap()
	{
		if (IsWaitGauge)
		{
			superGauge.ClickChangeUseSuperShot();
			CallNextTutorial();
		}
	}

	/// <summary>
	/// The collider center at +400 counters the gauge's move to local z -400, and the charge effect
	/// at 410 stays 10 beyond the collider center, as in the back layout (collider 0, effect 10).
	/// </summary>
	public void SuperGaugeViewFront()
	{
		superGauge.transform.SetLocalPositionZ(-400);
		BoxCollider boxCollider = superGauge.GetComponent<BoxCollider>();
		Vector3 center = boxCollider.center;
		center.z = 400;
		boxCollider.center = center;
		superGauge.transform.Find("MaxChargeEffect").SetLocalPositionZ(410);
	}

	public void SuperGaugeViewBack()
	{
		superGauge.transform.SetLocalPositionZ(5);
		BoxCollider boxCollider = superGauge.GetComponent<BoxCollider>();
		Vector3 center = boxCollider.center;
		center.z = 0;
		boxCollider.center = center;
		superGauge.transform.Find("MaxChargeEffect").SetLocalPositionZ(10);
	}

	/// <summary>
	/// Skipping saves completion and leaves at once without clearing the guide or wait flags.
	/// </summary>
	public void ClickTutorialSkip()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		GameSaveData.SetTutorial(true);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
	}
}

/// <summary>
/// The guide's script lines, indexed by tutorialIdx; the 39 entries fix the index at which
/// ClickTutorial finishes.
/// </summary>
public class TutorialTextData
{
	public static readonly string[] arrayText = new string[]
	{
		"チュートリアルへ\nようこそ！",
		"今から基本的な\n遊び方を説明するね！",
		"まず、キャラの\n移動には左下の\n<color=#ffff00>操作パッド</color>を使うよ",
		"指で<color=#ffff00>パッド</color>をスライド\nさせると、その方向に\nキャラが動くよ！",
		"実際にキャラを\n動かしてみよう！",
		"",
		"その調子！\n移動はばっちりだね",
		"次は、ボールの\n投げ方を説明するね！",
		"<color=#ffff00>ACTIONボタン</color>を\nタップすると\nボールを投げるよ",
		"<color=#ffff00>ボタン</color>を押す長さで\nパスとシュートを\n切り替えられるよ！",
		"まずはパスをしよう！\n外野の味方に向かって\nボールを投げてみてね",
		"",
		"いい感じ！",
		"次は、シュートで\n相手をアウトにしよう！",
		"",
		"やったぁ！",
		"次は<color=#ffff00>スーパーシュート</color>の\n説明だよ",
		"ボールをキャッチしたり\n相手をアウトにすると\nゲージが溜まるよ",
		"ゲージが最大まで\n溜まると<color=#ffff00>Max状態</color>に\nなるよ！",
		"ゲージをタップ\nしてみよう！",
		"<color=#ffff00>Shoot!!状態</color>に\n切り替わったね！",
		"この状態だと、\nシュートが\n強力になるよ！",
		"それじゃあ、試しに\n<color=#ffff00>スーパーシュート</color>を\n投げてみよう！",
		"",
		"ばっちりだね！",
		"最後は\nキャッチ操作の\n説明だよ",
		"相手の攻撃のときは\nキャラは自動で\n動いてくれるよ",
		"ボールが飛んできたら、\nタイミングよく<color=#ffff00>ボタン</color>を\nタッチしよう！",
		"ボールが光ったときが\n丁度いいタッチの\nタイミングだよ！",
		"連打したり、タッチの\nタイミングがずれると\n失敗しちゃうよ",
		"気持ち早めに\nタッチをすると\n成功しやすいよ！",
		"もしキャッチに\n失敗しても",
		"ボールが落ちる前に\n仲間が拾ってくれたら\nセーフだよ！",
		"じゃあ相手のボールを\nキャッチしてみよう！",
		"",
		"ナイスキャッチ！",
		"これで基本操作の\n説明は終わりだよ",
		"他の操作やルールは\nヘルプで確認してね！",
		"お疲れ様！\n本番も頑張ってね！"
	};
}
