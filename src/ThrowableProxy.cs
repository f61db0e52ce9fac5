using UnityEngine;

public class ThrowableProxy : ReloadableMonoBehaviour, IThrowable
{
	public Transform throwRoot;

    ProxyPullHelper mThrower;

    void IThrowable.BeginPull(Plug plug)
    {
    }

    void IThrowable.BeganPull()
    {
    }

    void IThrowable.Throw(Vector3 direction)
    {
    }
}
