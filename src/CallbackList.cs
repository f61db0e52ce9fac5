using System.Collections.Generic;

// Callbacks added one by one and called together, in the order they were added.
public class CallbackList<T> where T : System.Delegate
{
	readonly List<T> mCallbacks = new List<T>();

	public void AddCallback(T callback)
	{
		mCallbacks.Add(callback);
	}

	public void Call(params object[] args)
	{
		foreach (T callback in mCallbacks.ToArray())
			callback.DynamicInvoke(args);
	}
}
