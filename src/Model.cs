using UnityEngine;

// The visible model of an object: disabling it hides its renderers.
public class Model : MonoBehaviour
{
    void OnDisable()
    {
        foreach (var r in GetComponentsInChildren<Renderer>(true))
            r.enabled = false;
    }
}
