/*
 * Each frame while following is on, places this object at the target's local position taken in
 * this object's parent space and copies that parent's rotation; it destroys itself once the target
 * is gone.
 */
using UnityEngine;

public class Follower : ReloadableMonoBehaviour
{
    public Transform target;
    public bool doNotFollow = false;
    private void Start()
    {
        mRoot = transform.parent;
        transform.position = mRoot.TransformPoint( target.localPosition );
    }

    private void Update()
    {
        if( doNotFollow ) return;
        if( target == null )
        {
            Destroy( gameObject );
            return;
        }

        Follow();
    }

    private void Follow()
    {
        // Adding the gap between the wanted and current offsets yields root position plus the
        // transformed local offset, e.g. root at (10,0,0) unrotated and target local (1,2,0) gives
        // (11,2,0).
        transform.position += mRoot.TransformVector( target.localPosition ) - ( transform.position - mRoot.position );
        transform.rotation = mRoot.rotation;
    }

    public void Set( Vector3 localPosition )
    {
        if( doNotFollow )
        {
            if( transform.parent == mRoot.parent )
            {
                return;
            }
            else
            {
                mRoot = transform.parent;
            }
        }
        transform.position = mRoot.TransformPoint( localPosition );
        transform.rotation = mRoot.rotation;
    }

    Transform mRoot;
}
