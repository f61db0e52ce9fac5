using UnityEngine;

public class ProxyPullHelper : System.IDisposable
{
	Transform mBodyRoot;
	Plug mPlug;
	
	public ProxyPullHelper (IThrowable throwable, Plug plug)
	{
		mBodyRoot = throwable.GetColliderGroup().transform;
		mPlug = plug;
	}
	
	// The proxied body moves freely once the pull begins.
	public void OnBeganPull ()
	{
		mBodyRoot.rigidbody.isKinematic = false;
	}
	
	public void Dispose ()
	{
		mPlug = null;
	}
	
	void OnEasedRotor (Rig rig)
	{
	}
}
