using UnityEngine;

public class BoogalooTrigger : MonoBehaviour
{
}
