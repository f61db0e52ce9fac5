using UnityEngine;

public class AutoTeleporter : ReloadableMonoBehaviour
{
	private static AutoTeleporterHelper mHelper;

	public Transform teleportToTarget;
	public bool stopMoving;
	public bool stopSpinning;
	public bool forceUpright;

	void Awake()
	{
	}

	void Start()
	{
	}

	public static void Teleport(Transform thingToTeleport, Component teleporter)
	{
	}
}
