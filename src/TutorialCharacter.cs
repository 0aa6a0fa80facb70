/*
 * Tutorial player character that turns gameplay events into progress on the TutorialManager
 * singleton. Update adds up movement during the basic-move exercise. Catch and out events either
 * advance the script through DelayCallNextTutorial or ask CheckActionReset to restage the attempt.
 * CharaKnockBack records the super flag that GoOutfield later checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialCharacter : CharacterScript
{
	/// <summary>
	/// Sum of per-frame move vector lengths while the basic-move exercise waits; nothing here
	/// resets it.
	/// </summary>
	private float totalMove;
	private float MOVE_OK_DISTANCE = 10f;

	/// <summary>
	/// Pauses the tutorial game at once and advances the script only after the delay.
	/// </summary>
	private IEnumerator DelayCallNextTutorial(float _delayTime)
	{
		CAC.MGM.TutorialGameActive(false);

		yield return new WaitForSeconds(_delayTime);

		SingletonCustom<TutorialManager>.Instance.CallNextTutorial();

		yield break;
	}

	private void Update()
	{
		if (SingletonCustom<TutorialManager>.Instance.IsWaitBasicMove)
		{
			totalMove += GetMoveVec().magnitude;
			// With the threshold of 10, ten frames each moving 1 unit are enough; CallNextTutorial
			// clears IsWaitBasicMove, so this fires once.
			if (totalMove >= MOVE_OK_DISTANCE)
				SingletonCustom<TutorialManager>.Instance.CallNextTutorial();
		}
	}

	protected override void CatchBall(bool _isNice = false)
	{
		if (SingletonCustom<TutorialManager>.Instance.IsWaitPass)
		{
			// A pass counts only when the thrower and the character last hit by the ball are both
			// on this character's team.
			if (Ball.GetLastThrowChara() != null && Ball.GetLastThrowChara().TeamNo == teamNo &&
			   Ball.GetLastHitChara() != null && Ball.GetLastHitChara().TeamNo == teamNo)
					StartCoroutine(DelayCallNextTutorial(0.5f));
		}

		// In the catch exercise only an ordinary catch restages the attempt; outside it, any
		// team-1 catch does.
		if (SingletonCustom<TutorialManager>.Instance.IsWaitCatch)
		{
			if (!_isNice)
				SingletonCustom<TutorialManager>.Instance.CheckActionReset();
		}
		else if (TeamNo == 1)
			SingletonCustom<TutorialManager>.Instance.CheckActionReset();

		base.CatchBall(_isNice);
	}

	protected override void CatchSuccess(bool _isNice)
	{
		if (SingletonCustom<TutorialManager>.Instance.IsWaitCatch)
			StartCoroutine(DelayCallNextTutorial(1f));

		base.CatchSuccess(_isNice);
	}

	/// <summary>
	/// Knockback needs an airborne opponent ball; a player team is knocked back unless its catch
	/// succeeded, and any other team is spared after a pass.
	/// </summary>
	protected override bool CheckKnockBackChara()
	{
		if (CheckOpponentBallAir())
		{
			if (MCM.IsPlayer(TeamNo))
				return !MCM.CheckBallCatchSuccess(TeamNo);
			if (BM.CheckPrevThrowPass()) return false;
			return true;
		}
		return false;
	}

	//キャラノックバック
	protected override void CharaKnockBack(bool _charaOnly = false)
	{
		if (BM.CheckBallState(BallManager.BallState.FREE))
		{
			// Free ball: the away-from-ball direction, weighted 1.5, plus the ball's direction,
			// renormalized to speed 5; a ball directly behind and moving the same way gives 5
			// straight ahead, or 7.5 for a super ball.
			CalcManager.mCalcVector3 = (((GetPos() - Ball.transform.position).normalized * 1.5f) + Ball.GetMoveVec().normalized).normalized * 5f;
			if (Ball.IsSuper) CalcManager.mCalcVector3 *= 1.5f;
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
			Ball.SetLastHitChara(this);
		}
		else
		{
			CalcManager.mCalcVector3 = -(MCM.GetHaveBallChara().GetPos() - GetPos()).normalized * 8f;
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
		}

		obj.SetLocalPosition(0, 0.11f, 0.374f);
		obj.SetLocalEulerAngles(-45, 0, 0);
		rigid.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		breakEffect.Play();

		if (Ball.IsSuper)
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SUPER_SHOOT_HIT);
		else
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHARA_BREAK);

		actionState = ActionState.FREEZE;
		Ball.SetTempOutChara(this);
		MCM.RecoveryStartSetting(teamNo);
		Ball.IsBound = true;
		isSuperPrevColBall = Ball.IsSuper;
		prevColBallDir = BM.GetPrevThrowBallVec();
		prevColBallDir.y = 0f;
		prevColBallDir = prevColBallDir.normalized;
		if (!_charaOnly)
		{
			if (Ball.IsSuper)
			{
				freezeTime = 3.5f;
				Vector3 vec = BM.GetPrevThrowBallVec();
				vec *= UnityEngine.Random.Range(REBOUND_REFLECT_POWER_MIN_SUPER, REBOUND_REFLECT_POWER_MAX_SUPER);
				// Rotating 180 degrees about Y negates x and z, so the ball flies back along its
				// throw at a random power; y is then replaced by a fixed downward value.
				vec = Quaternion.Euler(0f, 180f, 0f) * vec;
				vec.y = REBOUND_DOWN_POWER_SUPER;
				Ball.IsForceDrop = true;
				Ball.GetRigid().velocity = vec;
			}
			else
			{
				freezeTime = 2.5f;
				Vector3 vec = BM.GetPrevThrowBallVec();
				vec *= UnityEngine.Random.Range(REBOUND_REFLECT_POWER_MIN, REBOUND_REFLECT_POWER_MAX);
				vec = Quaternion.Euler(0f, 180f, 0f) * vec;
				vec.y = REBOUND_DOWN_POWER;
				Ball.IsForceDrop = true;
				Ball.GetRigid().velocity = vec;
			}
		}
		SetAction(AiFreeze, true, true);
	}

	//ボールキャッチ動作
	protected override void ContactBall(bool _isLate = false)
	{
		CAC.MGM.BallContactCharacter();

		//フリーズまたは味方ボールの場合はキャッチしない
		if (CheckActionState(ActionState.FREEZE) == false)
		{
			// A catch is attempted when the ball can be picked up or an opposing character touched
			// it last; otherwise the contact is recorded as a hit with a kick sound.
			if (BM.CheckPickUpBall(this) || (Ball.GetLastHitChara() != null && Ball.GetLastHitChara().TeamNo != TeamNo))
			{
				BM.GetBall().SetLastStandPos(lastJumpPos, teamNo);
				if (!_isLate && CheckOpponentBallAir()) //落下直前じゃなくて相手ボールなら
				{
					bool isNice = true; //ナイスキャッチ
					CatchBall(isNice);
				}
				else CatchBall();
				return;
			}
		}

		Ball.SetLastHitChara(this);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.KICK, false, 0f, 0.5f, 1f, 0f);
	}

	//外野戻り
	public override void GoOutfield(Vector3[] _pos)
	{
		// && binds tighter than ||, so this advances on a normal hit in the shoot exercise or a
		// super hit in the super exercise; any other out restages the attempt.
		if (SingletonCustom<TutorialManager>.Instance.IsWaitShoot && !isSuperPrevColBall || SingletonCustom<TutorialManager>.Instance.IsWaitSuper && isSuperPrevColBall)
			StartCoroutine(DelayCallNextTutorial(2f));
		else
			SingletonCustom<TutorialManager>.Instance.CheckActionReset();
	}
	//内野戻り
	public override void GoInfield(Vector3[] _pos) { }

	//AI【チュートリアル】
	public void AiTutorial()
	{
	}
}
