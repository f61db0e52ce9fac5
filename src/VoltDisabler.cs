using UnityEngine;

public class VoltDisabler : ReloadableMonoBehaviour 
{
	MeshRenderer mMeshRenderer;
	
	public VoltDisabler ()
	{
	}
	
	void Awake ()
	{
	}
	
	bool disabledVolt;
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
}
