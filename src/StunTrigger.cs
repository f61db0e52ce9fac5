using UnityEngine;

public class StunTrigger : MonoBehaviour
{
}
