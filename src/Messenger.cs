/*
 * Game-wide messages. Messenger.Invoke calls a game-wide delegate when something is on it; the
 * generic Messengers call the listener registered under a message's name with its arguments.
 */
using System.Collections.Generic;

public static class Messenger
{
	public static void Invoke(Delegates.Action message)
	{
		if (message != null)
			message();
	}
}

public static class Messenger<T>
{
	public static Dictionary<string, Delegates.Action<object, T>> listeners = new Dictionary<string, Delegates.Action<object, T>>();

	public static void Invoke(string message, object sender, T arg)
	{
		Delegates.Action<object, T> listener;
		if (listeners.TryGetValue(message, out listener) && listener != null)
			listener(sender, arg);
	}
}

public static class Messenger<T1, T2>
{
	public static Dictionary<string, Delegates.Action<T1, T2>> listeners = new Dictionary<string, Delegates.Action<T1, T2>>();

	public static void Invoke(string message, T1 arg1, T2 arg2)
	{
		Delegates.Action<T1, T2> listener;
		if (listeners.TryGetValue(message, out listener) && listener != null)
			listener(arg1, arg2);
	}
}
