/*
 * Keeps the throwable it was given and fetches that throwable's PlaneBody once at construction.
 * The pull, throw, turn and dispose methods have empty bodies and change nothing.
 */
using UnityEngine;

public class ThrowHelper : System.IDisposable
{
	IThrowable mThrowable;
	PlaneBody mBody;
	float mAmount;
	float mColliderHeightExtension;

	float mStraightUpFactor;
	
	public ThrowHelper (IThrowable throwable)
	{
		mThrowable = throwable;
		mBody = throwable.AsPlaneBody();
	}
	
	public void OnBeganPull ()
	{
	}
	
	void ChangeCordyColliderHeight (float change)
	{
	}
	
	public void OnThrow ()
	{
	}
	
	void BackToNormal ()
	{
	}
	
	public void Dispose ()
	{
	}
	
	void OnCordyTurn (Dispatcher d)
	{
	}
	
	void OnEasedRotor(Rig rig)
	{
	}
}
