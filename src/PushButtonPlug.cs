/*
 * Presses its button through IPressable.Press when hit by a rigidbody that is not another plug,
 * but only while the plug sits above its local origin on Y.
 */
using UnityEngine;

public class PushButtonPlug : ReloadableMonoBehaviour
{
    public IPressable pushButton;

    Transform mTransform;

    void Awake()
    {
        mTransform = transform;
    }
    void OnCollisionEnter(Collision c)
    {
        if (c.rigidbody == null)
        {
            return;
        }

        if (c.gameObject.GetComponent<PushButtonPlug>() != null)
        {
            return;
        }

        if (mTransform.localPosition.y > 0)
        {
            pushButton.Press();
        }
    }
}
