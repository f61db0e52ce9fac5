/*
 * The link to the partner the game syncs with; inst is the one in the loaded level, and its
 * synNode tells whether the connection is up.
 */
using UnityEngine;

public class Partner : ReloadableMonoBehaviour
{
	[System.Serializable]
	public class Node
	{
		public bool connectionActive;
	}

	public static Partner inst;

	public Node synNode = new Node();

	void Awake()
	{
		inst = this;
	}

	void OnDestroy()
	{
		inst = null;
	}
}
