/*
 * Acts as the IThrowable for the body under throwRoot, which supplies both the PlaneBody and the
 * collider group. A ProxyPullHelper exists from BeginPull until Throw. CanPull is true only while
 * there is no helper.
 */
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
        // A proxy can never be lifted.
        return false;
    }

    void IThrowable.BeginPull(Plug plug)
    {
        mThrower = new ProxyPullHelper(this, plug);
    }

    void IThrowable.BeganPull()
    {
        // BeginPull must come first, because mThrower is null until then.
        mThrower.OnBeganPull();
    }

    // The pull ends; the proxied body flies on as it was pulled.
    void IThrowable.Throw(Vector3 direction)
    {
        mThrower.Dispose();
        mThrower = null;
    }
}
