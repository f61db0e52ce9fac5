/*
 * The temple island level: instance is the level's island from its Awake, and boogiebonker the boss
 * fighting on it. ShowBoss brings the boss into view and raises onShowBoss for the level's events.
 */
using UnityEngine;

public class TempleIsland : Dispatcher
{
	public static TempleIsland instance;
	public static Transform boogiebonker;

	public event Callback onShowBoss;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void ShowBoss()
	{
		boogiebonker.gameObject.SetActive(true);
		if (onShowBoss != null)
			onShowBoss(this);
	}
}
