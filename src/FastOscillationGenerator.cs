using UnityEngine;

[AddComponentMenu("Signals/Fast Oscillation Generator")]
public class FastOscillationGenerator : ReloadableMonoBehaviour
{
	public int resolution = 60;
	public float oscillationsPerSecond = 1.0f;

	private Complex mDelta;
	private Complex mCurrent;
	private float mTimePerStep;
	private float mTimePerStepInv;
	
	private float mTimer;
	private float mPrev;
	
	public float value
	{
		get
		{
			return mValue;
		}
	}

	private float mValue;

	void Start ()
	{
		#if UNITY_EDITOR
		var tint = this.gameObject.GetComponent <TintFX >();
		if(tint == null){
			Debug.LogError("Internal pulse utility requires 'TintFX' Component.", this);
		}
		#endif
		
		mTimePerStep = 1 / oscillationsPerSecond / resolution;
		mTimePerStepInv = 1 / mTimePerStep;
		
		mDelta.cos = Mathf.Cos(mTimePerStep * 2 * Mathf.PI);
		mDelta.sin = Mathf.Sin(mTimePerStep * 2 * Mathf.PI);
		
		mCurrent.cos = 1;
		mCurrent.sin = 0;
		
		mTimer = 0;
		
		mPrev = 1;
	}
	
	void Update ()
	{
		int n = Mathf.FloorToInt(mTimer * mTimePerStepInv);
		mTimer -= n * mTimePerStep;

		for (var i = 0; i < n; ++i)
		{
			mCurrent = mCurrent.Multiplied(mDelta);
		}

		mValue = mCurrent.sin;
		
		if (mPrev * mValue < 0 && mValue > 0)
		{
			mCurrent.cos = 1;
			mCurrent.sin = 0;
		}
		
		mPrev = mValue;

		mTimer += Time.deltaTime;
	}
}
