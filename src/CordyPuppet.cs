using UnityEngine;

public class CordyPuppet : ReloadableMonoBehaviour, ICordyController
{
	private Cordy mCordy;

	public MonoBehaviour AsBehaviour
	{
		get { return this; }
	}

	public bool CanEnterController(ICordyController previousController)
	{
		return true;
	}

	public bool CanLeaveController(ICordyController nextController)
	{
		return true;
	}

	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
	}
	
	public void FixedUpdateController() { }
	
	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
	}
}
