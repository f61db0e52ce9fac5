/*
 * While enabled, it switches off Volt.Inst. On disable it switches Volt.Inst back on only if this
 * object was the one that switched it off.
 */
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
		if (Volt.Inst != null)
		{
			Volt.Inst.DisableVolt();
			disabledVolt = true;
		}
	}
	
	void OnDisable()
	{
		if (disabledVolt && Volt.Inst != null)
			Volt.Inst.EnableVolt();
		disabledVolt = false;
	}
}
