using UnityEngine;

public class CordyStomp : ReloadableMonoBehaviour, ICordyController, IBreaker
{
	public float preStompDuration;

	Cordy mCordy;
	CordyFX fx;
	float preparing;

	[System.NonSerialized]
	public float timeLastExited;

	void IBreaker.OnBreak()
	{
		//Do nothing
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		fx = cordy.fx;
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
	}
	
	public void FixedUpdateController()
	{
	}
	
	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
	}
}
