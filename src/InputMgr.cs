/*
 * Holds the touch chain of command and lets subscribers be added part-way through an update by way
 * of a small queue. KickInSubscriber stores callbacks, and HandleKickIn releases them on its
 * second call after queuing, passing along the current touch.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputMgr : ReloadableMonoBehaviour
{
	// Chain subscribers here
	public ChainOfCommand onTouchBegin;
	
	// A copy of Unity's internal arrays.  Copied every update
	private Touch[] mTouches;
	
	// Cache global pointer so subclasses can get at this without having to go hunting for it
	private static InputMgr cInst;
	public static InputMgr Inst { get { return cInst; } }
	
	// Maintain our own lookup table of fingers that persist for more than one update.
	private Dictionary<int, Touch> mTouchDict;
	private Dictionary<int, TouchRef> mTouchRefs = new Dictionary<int, TouchRef>();
	
	// Lame hack to add in new subscribers in the middle of Update()
	private int mKickInNewSubscriber = 0;
	private List<ChainOfCommand.Callback> mKickSubs;
	
	// ---------------------------------
	void Awake()
	{
		cInst = this;
		onTouchBegin = new ChainOfCommand();
	}

	// ---------------------------------
	void Start()
	{
		mTouchDict = new Dictionary<int, Touch>();
	}
	
	// ---------------------------------
	void OnDestroy()
	{
		cInst = null;
	}

	// ---------------------------------
	// Copies the engine's touches and turns them into TouchRefs: a new finger goes down the chain of
	// command, a moving one moves its TouchRef, a lifted one releases it.
	void Update()
	{
		mTouches = Input.touches;
		foreach (Touch t in mTouches)
		{
			TouchRef touch;
			if (!mTouchRefs.TryGetValue(t.fingerId, out touch))
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				touch = new TouchRef(t.position);
				mTouchRefs[t.fingerId] = touch;
				mTouchDict[t.fingerId] = t;
				HandleKickIn(touch);
				onTouchBegin.Invoke(touch);
			}
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				mTouchRefs.Remove(t.fingerId);
				mTouchDict.Remove(t.fingerId);
				touch.Release();
			}
			else if ((Vector3)t.position != touch.position)
			{
				mTouchDict[t.fingerId] = t;
				touch.MoveTo(t.position);
			}
		}
	}

	// ---------------------------------
	private void FindFinger(ref Touch t)
	{
		Touch found;
		
		if( mTouchDict.TryGetValue( t.fingerId, out found ) )
		{
		}
		else
		{
			// This is a new finger
			found = t;
		}
	}
	
	// ---------------------------------
	public void KickInSubscriber(ChainOfCommand.Callback subscriber)
	{
		if( mKickSubs == null ) mKickSubs = new List<ChainOfCommand.Callback>();
		
		mKickSubs.Add( subscriber );
		
		// State 0 means nothing is queued. The first subscriber queued moves it to 1; later ones
		// leave the state unchanged.
		if(mKickInNewSubscriber == 0)
			++mKickInNewSubscriber;
	}
	
	// ---------------------------------
	private void HandleKickIn(TouchRef touch)
	{
		// Example: queuing at state 0 sets it to 1. The next HandleKickIn only moves it to 2. The
		// call after that runs every queued subscriber with its touch, drops the queue and returns
		// to 0.
		if(mKickInNewSubscriber == 0)
		{
			// Don't need to kick
		}
		else if(mKickInNewSubscriber == 1)
		{
			// Advance as globally only one subscriber has been added
			mKickInNewSubscriber = 2;
		}
		else
		{
			// Need to kick new subscribers as they might be in the chain of command 'after' this guy.
			foreach( ChainOfCommand.Callback sub in mKickSubs )
				sub( touch );
			
			// All done.
			mKickSubs.Clear();
			mKickSubs = null;
			mKickInNewSubscriber = 0;		
		}
	}
}
