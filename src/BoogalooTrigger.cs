/*
 * The boss stages' stun field: the player touching it is stunned at stunLevel; stunCordySpecial
 * stuns the player at specialStunLevel wherever it stands. Told that the player was stunned
 * (onStunnedCordy), the field is off until the player's stun is over.
 */
using UnityEngine;

public class BoogalooTrigger : MonoBehaviour
{
	public string stunLevel;
	public string specialStunLevel;

	CordyStunned mStunned;

	void OnTriggerEnter(Collider c)
	{
		CordyStunned stunned = c.transform.root.GetComponent<CordyStunned>();
		if (stunned != null)
			stunned.Stun(stunLevel, transform);
	}

	public void stunCordySpecial()
	{
		Cordy.Inst.controller_stunned.Stun(specialStunLevel, transform);
	}

	public void onStunnedCordy(Dispatcher sender)
	{
		mStunned = sender as CordyStunned;
		GetComponent<Collider>().enabled = false;
	}

	void Update()
	{
		if (mStunned != null && Cordy.Inst.controller != (ICordyController)mStunned)
		{
			mStunned = null;
			GetComponent<Collider>().enabled = true;
		}
	}
}
