/*
 * A room of the level and the box it takes up.
 */
using UnityEngine;

public class Room : ReloadableMonoBehaviour
{
	public Bounds bounds;
}
