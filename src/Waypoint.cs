using UnityEngine;

// A trigger on an NPC's path: sibling is the waypoint it leads on to, the pair pointing at each other.
public class Waypoint : ReloadableMonoBehaviour
{
	public Transform sibling;
}
