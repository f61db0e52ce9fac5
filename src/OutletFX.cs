using UnityEngine;
using System.Collections;

public class OutletFX : ReloadableMonoBehaviour
{
	public const float chargeUpDuration = 0.1f;
	public const float chargeDownDuration = 0.3f;
	
	public Texture2D litUpTexture;
	
	Material mMat;
	
	// Lights up with litUpTexture when its outlet is charged.
	void Start ()
	{
		mMat = renderer.material;
		GetComponentInParent<Outlet>().onCharged += OnOutletCharged;
	}
	
	// A refused charge flashes the lit texture for chargeDownDuration.
	void ShortCircuit ()
	{
		StartCoroutine(ShortCircuitCoro());
	}

	IEnumerator ShortCircuitCoro ()
	{
		Texture dark = mMat.mainTexture;
		mMat.mainTexture = litUpTexture;
		yield return new WaitForSeconds(chargeDownDuration);
		mMat.mainTexture = dark;
	}
	
	void OnOutletCharged (Dispatcher sender)
	{
		StopAllCoroutines();
		mMat.mainTexture = litUpTexture;
	}
}
