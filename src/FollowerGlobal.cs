/*
 * Keeps this object on the target's world position and rotation every frame while following is on,
 * and destroys itself once the target is gone; Set moves it to a given world position.
 */
using UnityEngine;

public class FollowerGlobal : ReloadableMonoBehaviour
{
    public Transform target;
    public bool doNotFollow = false;
    private void Start()
    {
        mRoot = transform.parent;
        transform.position = target.position;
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
        transform.position += target.position - transform.position;
        transform.rotation = target.rotation;
    }

    public void Set( Vector3 position )
    {
        // With following off, Set does nothing while this object's parent is the root's parent;
        // otherwise the current parent becomes the root first.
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
        transform.position = position;
    }

    Transform mRoot;
}
