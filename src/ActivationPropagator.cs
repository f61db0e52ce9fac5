/*
 * Turns the Collision layer on for this object while the component is enabled, and off again while
 * it is disabled.
 */
using UnityEngine;

public class ActivationPropagator : ReloadableMonoBehaviour
{
    private Transform root;
    void Awake()
    {
        root = Util.FindEnabledRootGameObject(gameObject.GetComponentsInChildren<Collider>());
    }

    void OnEnable()
    {
        Util.EnableLayer(this.gameObject, LayerNum.Collision);
    }

    void OnDisable()
    {
        Util.DisableLayer(this.gameObject, LayerNum.Collision);
    }
}
