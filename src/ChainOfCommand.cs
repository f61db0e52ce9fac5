// A chain of touch subscribers (InputMgr.onTouchBegin): each callback is handed the touch in turn.
using System.Collections.Generic;

public class ChainOfCommand
{
	public delegate bool Callback(TouchRef touch);

	private List<Callback> mChain = new List<Callback>();

	public void Add(Callback callback)
	{
		mChain.Add(callback);
	}

	public void Remove(Callback callback)
	{
		mChain.Remove(callback);
	}

	// Hands the touch down the chain until a callback takes it (returns true).
	public bool Invoke(TouchRef touch)
	{
		foreach (Callback callback in mChain.ToArray())
			if (callback(touch)) return true;
		return false;
	}
}
