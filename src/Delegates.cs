using System;

public class Delegates
{
	public delegate void Action();
	public delegate R ActionWithReturn<R>();
    public delegate R ActionWithReturn<R, T>(T obj);
    public delegate void Action<T>(T obj);
    public delegate void Action<T, T2>(T obj1, T2 obj2);
    public delegate void Action<T, T2, T3>(T obj1, T2 obj2, T3 obj3);
    public delegate void Action<T, T2, T3, T4>(T obj1, T2 obj2, T3 obj3, T4 obj4);	

    // Game-wide calls: take the player's input away; lay the controls out again.
    public static Action DisableInput;
    public static Action RefreshControls;

    // Reads the object's float field or property of that name.
    public static Signal.Getter GetMember(object obj, string memberName)
    {
        var property = obj.GetType().GetProperty(memberName);
        if (property != null)
            return () => Convert.ToSingle(property.GetValue(obj));
        var field = obj.GetType().GetField(memberName);
        return () => Convert.ToSingle(field.GetValue(obj));
    }
}
