/*
 * An idle controller: its step does nothing, and entering or leaving only switches the component
 * on or off.
 */
using UnityEngine;

public class CordyPuppet : ReloadableMonoBehaviour, ICordyController
{
	private Cordy mCordy;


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
