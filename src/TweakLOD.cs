using UnityEngine;

// Marks the object whose children's shader levels of detail (ShaderLod) are measured from it.
public class TweakLOD : ReloadableMonoBehaviour
{
}
