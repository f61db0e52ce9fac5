// Stand-in for the iTween tween library: only the calls the game makes (MoveTo at a speed, Stop,
// LookUpdate, LookTo, ShakeScale, Hash and the running tweens list). Each tween is a component on its
// object that works in Update and ends itself; a new move on an object replaces its running move.
// Ease types are taken as linear.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static List<Hashtable> tweens = new List<Hashtable>();

	Hashtable mArgs;
	string mType;
	Vector3 mFrom, mTo;
	float mTime, mElapsed;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	// Moves to the given "x", "y", "z" (the others stay) at "speed" units a second.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target, "move");
		Vector3 p = target.transform.position, to = p;
		if (args.ContainsKey("x")) to.x = Get(args, "x");
		if (args.ContainsKey("y")) to.y = Get(args, "y");
		if (args.ContainsKey("z")) to.z = Get(args, "z");
		float speed = Get(args, "speed");
		Launch(target, "move", args, p, to, speed > 0f ? Vector3.Distance(p, to) / speed : 0f);
	}

	// Called each frame: turns the local "z" angle toward its value at "speed" degrees a second.
	public static void LookUpdate(GameObject target, Hashtable args)
	{
		Vector3 e = target.transform.localEulerAngles;
		float z = Get(args, "z"), step = Get(args, "speed") * Time.deltaTime;
		e.z = Mathf.Abs(z - e.z) <= step ? z : e.z + Mathf.Sign(z - e.z) * step;
		target.transform.localEulerAngles = e;
	}

	// Turns to face the point over that many seconds.
	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		Stop(target, "look");
		Vector3 to = Quaternion.LookRotation(looktarget - target.transform.position).eulerAngles;
		Launch(target, "look", new Hashtable(), target.transform.eulerAngles, to, time);
	}

	// Shakes the scale by up to the amount, less and less, for that many seconds.
	public static void ShakeScale(GameObject target, Vector3 amount, float time)
	{
		Stop(target, "shake");
		Launch(target, "shake", new Hashtable(), target.transform.localScale, amount, time);
	}

	public static void Stop(GameObject target)
	{
		Stop(target, null);
	}

	static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.mArgs != null && (type == null || t.mType == type))
				t.End();
	}

	static void Launch(GameObject target, string type, Hashtable args, Vector3 from, Vector3 to, float time)
	{
		var t = target.AddComponent<iTween>();
		t.mArgs = args;
		t.mType = type;
		t.mFrom = from;
		t.mTo = to;
		t.mTime = time;
		tweens.Add(args);
	}

	static float Get(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f;
	}

	void Update()
	{
		if (mArgs == null)
			return;
		mElapsed += Time.deltaTime;
		float r = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		if (mType == "move")
			transform.position = r < 1f ? Vector3.Lerp(mFrom, mTo, r) : mTo;
		else if (mType == "look")
			transform.rotation = Quaternion.Slerp(Quaternion.Euler(mFrom), Quaternion.Euler(mTo), r);
		else
			transform.localScale = r < 1f ? mFrom + Vector3.Scale(mTo, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * (1f - r) : mFrom;
		if (r >= 1f)
			End();
	}

	void End()
	{
		tweens.Remove(mArgs);
		mArgs = null;
		Destroy(this);
	}

	void OnDestroy()
	{
		if (mArgs != null)
			tweens.Remove(mArgs);
	}
}
