using UnityEngine;

public class ThrowableProxy : ReloadableMonoBehaviour, IThrowable
{
	public Transform throwRoot;

    ProxyPullHelper mThrower;

    PlaneBody IThrowable.AsPlaneBody()
    {
        return throwRoot.GetComponent<PlaneBody>();
    }

    GameObject IThrowable.GetColliderGroup()
    {
        return throwRoot.gameObject;
    }

    bool IThrowable.CanPull()
    {
        return mThrower == null;
    }

    bool IThrowable.BeginLift()
    {
        return false;
    }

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
