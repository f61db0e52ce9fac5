using UnityEngine;

// An enemy's harmful part: the player touching it is stunned at stunLevel, knocked away from the part.
public class StunTrigger : MonoBehaviour
{
	public string stunLevel;

	void OnTriggerEnter(Collider c)
	{
		CordyStunned stunned = c.transform.root.GetComponent<CordyStunned>();
		if (stunned != null)
			stunned.Stun(stunLevel, transform);
	}
}
