/*
 * Holds two Transform prefabs, one for left and one for right world text.
 */
using UnityEngine;

public class DebugWorldTextMgr : ReloadableMonoBehaviour
{		
	public Transform leftTextPrefab;
	public Transform rightTextPrefab;
}
