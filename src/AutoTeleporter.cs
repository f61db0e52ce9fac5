using UnityEngine;

public class AutoTeleporter : ReloadableMonoBehaviour
{
	private static AutoTeleporterHelper mHelper;

	public Transform teleportToTarget;
	public bool stopMoving;
	public bool stopSpinning;
	public bool forceUpright;

	// The teleporters share one helper, which tells of each teleport.
	void Awake()
	{
		if (mHelper == null)
		{
			mHelper = new GameObject("AutoTeleporterHelper").AddComponent<AutoTeleporterHelper>();
		}
	}

	void Start()
	{
		Teleport(transform, this);
	}

	// The thing goes to the teleporter's target, optionally stopped, unspun and set upright.
	public static void Teleport(Transform thingToTeleport, Component teleporter)
	{
		AutoTeleporter at = (AutoTeleporter)teleporter;
		thingToTeleport.position = at.teleportToTarget.position;
		Rigidbody body = thingToTeleport.GetComponent<Rigidbody>();
		if (body != null && at.stopMoving)
		{
			body.velocity = Vector3.zero;
		}
		if (body != null && at.stopSpinning)
		{
			body.angularVelocity = Vector3.zero;
		}
		if (at.forceUpright)
		{
			thingToTeleport.rotation = Quaternion.identity;
		}
		mHelper.Teleport();
	}
}
