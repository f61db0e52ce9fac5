using UnityEngine;
using System.Collections;

public partial class TeleportPair : ReloadableMonoBehaviour 
{
	public float ejectionSpeed;
	public float travelSpeed;
	public float timeScale;
	public float initialEjectDistance;
	public bool lockAngleOn;
	public bool lockInitialAngleOn;
	public float lockAngleDegreesA;
	public float lockAngleDegreesB;
	
	Outlet teleportPointA;
	Outlet teleportPointB;
	ZapFX zapFX;
	
	// The pair's outlets are its first two child outlets: plugging into one sends the player to the other.
	void Start ()
	{
		Outlet[] outlets = GetComponentsInChildren<Outlet>();
		teleportPointA = outlets[0];
		teleportPointB = outlets[1];
		zapFX = GetComponentInChildren<ZapFX>();
		teleportPointA.onPlugged += OnAToB;
		teleportPointB.onPlugged += OnBToA;
	}

	void TeleportTo (bool toA)
	{
		StartCoroutine(TeleportCoro(toA ? teleportPointA : teleportPointB, toA));
	}

	// The player travels to the outlet at travelSpeed under timeScale, then leaves it along the
	// outlet's up axis (or the locked angle) initialEjectDistance out, at ejectionSpeed.
	IEnumerator TeleportCoro (Outlet to, bool toA)
	{
		GameObject player = Core.Logic.character;
		Rigidbody body = player.GetComponent<Rigidbody>();
		if (zapFX != null)
		{
			if (toA)
			{
				zapFX.TravelBackward(null);
			}
			else
			{
				zapFX.TravelForward(null);
			}
		}
		float oldTimeScale = Time.timeScale;
		Time.timeScale = timeScale;
		body.isKinematic = true;
		Vector3 start = player.transform.position;
		Vector3 end = to.transform.position;
		float dist = (end - start).magnitude;
		for (float d = 0; d < dist; d += travelSpeed * Time.deltaTime)
		{
			player.transform.position = Vector3.Lerp(start, end, d / dist);
			yield return null;
		}
		Vector3 dir = lockAngleOn ? Quaternion.AngleAxis(toA ? lockAngleDegreesA : lockAngleDegreesB, Vector3.forward) * Vector3.up : to.transform.up;
		player.transform.position = end + dir * initialEjectDistance;
		body.isKinematic = false;
		body.velocity = dir * ejectionSpeed;
		Time.timeScale = oldTimeScale;
	}
	
	void OnAToB (Dispatcher sender)
	{
		TeleportTo(false);
	}
	
	void OnBToA (Dispatcher sender)
	{
		TeleportTo(true);
	}
}
