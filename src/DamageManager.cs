/*
 * Deals the damage of queued damage areas: an area queued in one frame deals its damage in the
 * next frame's Update, if it is still there and enabled. The level's DamageManager is inst.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageManager : ReloadableMonoBehaviour
{
	public static DamageManager inst;

	readonly List<KeyValuePair<DamageArea, int>> mQueue = new List<KeyValuePair<DamageArea, int>>();

	void Awake()
	{
		inst = this;
	}

	public void AddToProcessNextFrameQueue(DamageArea area)
	{
		mQueue.Add(new KeyValuePair<DamageArea, int>(area, Time.frameCount));
	}

	void Update()
	{
		foreach (KeyValuePair<DamageArea, int> queued in mQueue.ToArray())
		{
			if (queued.Value < Time.frameCount)
			{
				mQueue.Remove(queued);
				if (queued.Key != null && queued.Key.enabled)
				{
					queued.Key.DealDamage();
				}
			}
		}
	}
}
