/*
 * Persists across scenes, publishes a static instance and applies the fixed step given through
 * fixedDeltaTime. It keeps 360 slots, each with a start time and a delta seeded at 1/60 s, and
 * every frame recomputes the delta of each slot whose start is at least one second old.
 */
using UnityEngine;


public class RealTime : ReloadableMonoBehaviour
{
    private float mFixedDeltaTime = Time.fixedDeltaTime;
    public float fixedDeltaTime
    {
        set { Time.fixedDeltaTime = mFixedDeltaTime = value; }
    }

    private static RealTime sInst = null;
    private float mPrevious;
    private float[] mCategorizedDeltas = new float[360];
    private float[] mCategorizedTimes = new float[360];

    void Awake()
    {
        DontDestroyOnLoad(this);
        Time.fixedDeltaTime = mFixedDeltaTime;

        sInst = this;
        mPrevious = Time.realtimeSinceStartup;

        for( int i = 0, imax = mCategorizedDeltas.Length; i < imax; ++i )
        {
            mCategorizedDeltas[ i ] = 1.0f/60.0f;
            mCategorizedTimes[ i ] = Time.realtimeSinceStartup;
        }
    }

    void OnDestroy()
    {
        sInst = null;
    }

    void Update()
    {
        mPrevious = Time.realtimeSinceStartup;

        for( int i = 0, imax = mCategorizedDeltas.Length; i < imax; ++i )
        {
            // Example: delta 1/60 and elapsed 1.2 s give count 0.2 and wait about 0.983, so count
            // is below wait and the delta becomes 0.2; larger counts go through the loop and are
            // kept within 0 to 0.5, as a delta below -0.5 would keep the loop from ending.
            var elapsed = ( Time.realtimeSinceStartup - mCategorizedTimes[ i ] );
            if( elapsed >= 1.0f )
            {
                mCategorizedTimes[ i ] = Time.realtimeSinceStartup;
                var count = elapsed - 1.0f;
                var wait = 1.0f - mCategorizedDeltas[ i ];
                if( count < wait )
                {
                    mCategorizedDeltas[ i ] = count;
                    continue;
                }
                while( count >= wait + mCategorizedDeltas[ i ] )
                {
                    count -= wait + mCategorizedDeltas[ i ];
                    wait = 1.0f + mCategorizedDeltas[ i ];
                }
                mCategorizedDeltas[ i ] = Mathf.Clamp(count - wait, 0.0f, 0.5f);
            }
        }
    }
}
