/*
 * The level's main scenery object; instance is the one in the loaded level. Its satisfyReport
 * records which plane Tinkerer is instantiating.
 */
using UnityEngine;

public class Monster : ReloadableMonoBehaviour
{
	public static Monster instance;

	// Which plane, counted from 1, is being instantiated, as Tinkerer reports it.
	public class SatisfyReport
	{
		public int planeNumber;
		public PlanarInstantiator plane;

		public void SetInstantiateInfo(int number, PlanarInstantiator instantiator)
		{
			planeNumber = number;
			plane = instantiator;
		}
	}

	public SatisfyReport satisfyReport = new SatisfyReport();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
