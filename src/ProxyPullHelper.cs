using UnityEngine;

public class ProxyPullHelper : System.IDisposable
{
	Transform mBodyRoot;
	Plug mPlug;
	
	public ProxyPullHelper (IThrowable throwable, Plug plug)
	{
	}
	
	public void OnBeganPull ()
	{
	}
	
	public void Dispose ()
	{
	}
	
	void OnEasedRotor (Rig rig)
	{
	}
}
