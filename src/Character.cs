/*
 * A character the boss stages can call off: Deactivate takes it out of play.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
