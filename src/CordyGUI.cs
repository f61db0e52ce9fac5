using UnityEngine;

// The game's GUI root; its curtain manager holds the GUI camera and layer.
public class CordyGUI : ReloadableMonoBehaviour
{
	public static CordyGUI Inst;

	public CurtainMgr curtainMgr;

	void Awake()
	{
		Inst = this;
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}
}
