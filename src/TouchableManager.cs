using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TouchableManager : Dispatcher
{
    private static TouchableManager inst;
    public static TouchableManager Inst { get { return inst; } }

    public const float updatePeriodInSeconds = 0.25f;

    List<TouchableInfo> mTouchables = new List<TouchableInfo>();
    List<ITouchable> mTempList = new List<ITouchable>();

    public class TouchableInfo
    {
        public ITouchable mTouchable;
        public float nextUpdateTime;
        public bool canBeTouched;
        public bool couldBeTouched;
        public bool shouldBeTouched;
        public bool highPriority;
        public float priorityBoost;
        public MonoBehaviour mBehavior;

        public TouchableUI.ExtraInfo mUIInfo;
    }

    public void NotifyDirty(ITouchable touchable, bool andImmediatelyUpdate = false)
	{
        TouchableInfo info = mTouchables.Find(t => t.mTouchable == touchable);

        if (info == null)
        {
            return;
        }

        if (andImmediatelyUpdate)
        {
            CordyInput user = CordyInput.Inst;
            bool pausedHere = user.PauseUpdatingTouchable();

            info.nextUpdateTime = Time.time - Time.fixedDeltaTime;
            info.couldBeTouched = !touchable.Equals(user.mCurrentTouchable);
            
            if (pausedHere)
                user.ResumeUpdatingTouchable(); 
        }
        else
        {
            info.nextUpdateTime = Time.time + updatePeriodInSeconds * 0.1f;
        }
	}	
	
	public void RegisterTouchable(ITouchable touchable)
    {
        UnregisterTouchable(touchable);
		
        TouchableInfo info = new TouchableInfo();
        
        info.mTouchable = touchable;
        info.canBeTouched = touchable.PlayerCanTouch();
        info.shouldBeTouched = touchable.PlayerShouldTouch();
		info.couldBeTouched = info.canBeTouched;
        info.mBehavior = touchable as MonoBehaviour;

        if (info.mBehavior != null)
        {
            info.mUIInfo = info.mBehavior.GetComponent<TouchableUI.ExtraInfo>();

            if (info.mUIInfo == null)
            {
                info.mUIInfo = new TouchableUI.ExtraInfo();
            }
        }

        mTouchables.Add(info);

        NotifyDirty(touchable);
    }

    public void UnregisterTouchable(ITouchable touchable)
    {
        mTouchables.RemoveAll(delegate (TouchableManager.TouchableInfo info)
        {
			return info.mTouchable.Equals(touchable) || info.mTouchable == null;
        });
    }

    // The touchable the player reaches first: one he can touch, high priority first, then the
    // larger boost, then the nearest to him.
    public ITouchable GetBestTouchable(Vector3 playerPosition)
    {
        TouchableInfo best = mTouchables.Where(t => t.canBeTouched && t.mBehavior != null)
            .OrderByDescending(t => t.highPriority).ThenByDescending(t => t.priorityBoost)
            .ThenBy(t => (t.mBehavior.transform.position - playerPosition).sqrMagnitude).FirstOrDefault();
        return best != null ? best.mTouchable : null;
    }

    void Start()
    {

    }
	
	void Update()
    {
        if (mTouchables.Count == 0)
        {
            return;
        }
		    
        CordyInput user = CordyInput.Inst;
        bool pausedHere = user.PauseUpdatingTouchable();

        // Copy the collection. We don't want to accidentally modify the collection we are iterating over.
        mTempList.Clear();
        mTempList.AddRange(mTouchables.Select(t => t.mTouchable));

        foreach (ITouchable t in mTempList)
        {
            TouchableInfo info = mTouchables.Find(i => i.mTouchable == t);

            if (info == null)
            {
                continue;
            }
            
            info.highPriority = false;
            
            if (info.mBehavior != null)
            {
				if(!info.mBehavior.gameObject.activeInHierarchy)
				{
					info.couldBeTouched = false;
					continue;
				}
				
                info.priorityBoost = Mathf.Max(info.mUIInfo.PriorityBoost, info.priorityBoost);
            }

            if (Time.time > info.nextUpdateTime)
            {
                info.nextUpdateTime = Time.time + updatePeriodInSeconds;

                bool currentTouchOverrideWantsUpdates = t.TouchOverrideIsEnabled() && t.TouchOverrideWantsUpdates();

                bool canBeTouched = currentTouchOverrideWantsUpdates || t.PlayerCanTouch();
                
                bool shouldBeTouched = currentTouchOverrideWantsUpdates || t.PlayerShouldTouch();

                info.canBeTouched = canBeTouched;

                info.shouldBeTouched = shouldBeTouched;

                info.couldBeTouched = info.canBeTouched;
            }
            
            if (info.highPriority)
            {
                continue;
            }
            
            if (info.shouldBeTouched && info.canBeTouched)
            {
                info.highPriority = true;
            }
        }

        if (pausedHere)
            user.ResumeUpdatingTouchable();

        foreach (TouchableInfo info in mTouchables)
        {
            info.priorityBoost = 0;
        }
    }
    
    protected override void Awake()
    {
        // This version doesn't handle multiple instances
#if UNITY_EDITOR
        if(inst != null)
        {
            Debug.LogError("Multiple TouchableManagers");
        }
#endif

        inst = this;
     
        base.Awake();
    }
    
    void OnDestroy()
    {
        inst = null;
    }
}
