using UnityEngine;

public class ActivationPropagator : ReloadableMonoBehaviour
{
    private Transform root;
    void Awake()
    {
        root = Utils.FindEnabledRootGameObject(gameObject.GetComponentsInChildren<Collider>());
    }

    void OnEnable()
    {
        Utils.EnableLayer(this.gameObject, LayerNum.Collision);
    }

    void OnDisable()
    {
        Utils.DisableLayer(this.gameObject, LayerNum.Collision);
    }
}
