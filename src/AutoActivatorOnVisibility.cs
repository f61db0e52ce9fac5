using UnityEngine;

// Switches its object's sound or particle emitter on while it is seen (AppDrop, CollectibleGear).
public class AutoActivatorOnVisibility : MonoBehaviour
{
}
