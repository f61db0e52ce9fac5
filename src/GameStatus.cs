/*
 * Live status for the current level. It counts zaps, adds to level time each frame unless frozen,
 * and turns each write of gearCount into an earned or spent amount in GameStatusData.
 */
using UnityEngine;

public class GameStatus : ReloadableMonoBehaviour
{
    public static GameStatus Inst = null;
    public int zapCount;
    public float levelTime = 0;

    public readonly int TotalStarCount = 2;

    public event Delegates.Action<int> onGotZap = delegate{};
    public event Delegates.Action<int> onEarnGear = delegate{};



    public int gearCount
    {
        set { 
            // Example: with 100 stored, setting 80 records 20 spent, and setting 130 records 30
            // earned. A zero change takes the earned branch with 0.
            int diff = value - GameStatusData.Inst.gearCount; 
            if( diff < 0 )
            {
                GameStatusData.Inst.sessionGearSpentOrLostCount = -diff;
            }
            else
            {
                GameStatusData.Inst.sessionGearEarnedCount = diff;
            }
            GameStatusData.Inst.gearCount = value;
        }
    }

    public float totalTime
    {
        set 
        { 
            levelTime = value; 
        }
    }

    bool frozen = false;



    void Update()
    {
        if(!frozen)
        {
            // Time.deltaTime is scaled, so level time slows with timeScale and stops at 0.
            levelTime += Time.deltaTime;
        }

        totalTime = levelTime;

    }

    void Awake()
    {
        Inst = this;
    }
    void OnDestroy()
    {
        Inst = null;
    }

    public void EarnZap(int units)
    {
        zapCount += units;

        onGotZap(units);
    }

    public void Freeze(){ frozen = true;}
    public void Thaw(){ frozen = false;}
}
