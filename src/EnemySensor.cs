using UnityEngine;

// An enemy's sensing part; enemies' sight casts see through it.
public class EnemySensor : MonoBehaviour
{
}
