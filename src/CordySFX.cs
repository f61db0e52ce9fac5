using UnityEngine;

public class CordySFX : ReloadableMonoBehaviour
{
	private void PlayJump()
	{
	}

	private void PlayDoubleJump()
	{
	}

	private void PlayJumpAssist()
	{
	}

	private void PlayConnect()
	{
	}

	private void PlayChargeBlocked()
	{
	}

	private void PlayThrow()
	{
	}

	private void PlayThrowBlocked()
	{
	}

	void OnCordySFXOn(Cordy cordy)
	{
	}

	void OnCordySFXOff(Cordy cordy)
	{
	}
}
