/*
 * Plays the player's sound effects by name. OnCordySFXOn hooks handlers onto the player's
 * CordyJump and CordyThrow events, and OnCordySFXOff unhooks them and forgets both components.
 */
using UnityEngine;

public class CordySFX : ReloadableMonoBehaviour
{
	CordyJump mJump;
	CordyThrow mThrow;

	private void PlayJump()
	{
		SFX.Play("jump");
	}

	private void PlayDoubleJump()
	{
		SFX.Play("double_jump");
	}

	private void PlayJumpAssist()
	{
		SFX.Play("jump_assist");
	}

	private void PlayConnect()
	{
		SFX.Play("connect");
	}

	private void PlayChargeBlocked()
	{
		SFX.Play("charge_blocked");
	}

	private void PlayThrow()
	{
		SFX.Play("throw");
	}

	private void PlayThrowBlocked()
	{
		SFX.Play("throw_blocked");
	}

	void OnCordySFXOn(Cordy cordy)
	{
		// Unhooking first means calling On twice does not play each sound twice.
		OnCordySFXOff(cordy);
		mJump = cordy.GetComponent<CordyJump>();
		mThrow = cordy.GetComponent<CordyThrow>();
		if (mJump != null)
		{
			mJump.onJump += PlayJump;
			mJump.onDoubleJump += PlayDoubleJump;
			mJump.onJumpAssist += PlayJumpAssist;
		}
		if (mThrow != null)
		{
			mThrow.onPlugConnect += PlayConnect;
			mThrow.onChargeBlocked += PlayChargeBlocked;
			mThrow.onThrow += PlayThrow;
			mThrow.onPlugBlocked += PlayThrowBlocked;
		}
	}

	void OnCordySFXOff(Cordy cordy)
	{
		if (mJump != null)
		{
			mJump.onJump -= PlayJump;
			mJump.onDoubleJump -= PlayDoubleJump;
			mJump.onJumpAssist -= PlayJumpAssist;
		}
		if (mThrow != null)
		{
			mThrow.onPlugConnect -= PlayConnect;
			mThrow.onChargeBlocked -= PlayChargeBlocked;
			mThrow.onThrow -= PlayThrow;
			mThrow.onPlugBlocked -= PlayThrowBlocked;
		}
		mJump = null;
		mThrow = null;
	}
}
