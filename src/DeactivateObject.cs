/*
 * Deactivates this object's children, either all descendants when recursive or only direct ones,
 * both in Awake and again on each OnBeforeWake; the object itself stays active.
 */
using UnityEngine;

public class DeactivateObject : MonoBehaviour
{
	public bool recursive;
	
	void Awake()
	{
		if (recursive)
		{
			transform.DeactivateChildrenRecursively();
		}
		else
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	void OnBeforeWake(bool firstTime)
	{
		if (recursive)
		{
			transform.DeactivateChildrenRecursively();
		}
		else
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}
}
