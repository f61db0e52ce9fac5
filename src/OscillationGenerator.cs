/*
 * Sets value to cos(angle) each Update, then advances the angle by 2π × oscillationsPerSecond ×
 * deltaTime, wrapped into [0, 2π), so value trails the angle by one frame.
 */
using UnityEngine;

[AddComponentMenu("Signals/Oscillation Generator")]
public class OscillationGenerator : ReloadableMonoBehaviour
{
	public const float kTwoPi = 2.0f * Mathf.PI;
	public float oscillationsPerSecond = 1.0f;
	
	private float mAngle;
	
	public float value
	{
		get
		{
			return mValue;
		}
	}
	
	private float mValue;
	
	void Update ()
	{
		mValue = Mathf.Cos(mAngle);
		mAngle = (mAngle + Time.deltaTime * oscillationsPerSecond * kTwoPi) % kTwoPi;
	}
}
