using UnityEngine;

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
	
	void Start ()
	{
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
