using UnityEngine;

public class OutletFX : ReloadableMonoBehaviour
{
	public const float chargeUpDuration = 0.1f;
	public const float chargeDownDuration = 0.3f;
	
	public Texture2D litUpTexture;
	
	Material mMat;
	
	void Start ()
	{
	}
	
	void ShortCircuit ()
	{
	}
	
	void OnOutletCharged (Dispatcher sender)
	{
	}
}
