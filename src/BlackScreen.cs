/*
 * Inspector data only: next scene name, Anim prefab, object activated at end.
 */
using UnityEngine;

public class BlackScreen : ReloadableMonoBehaviour
{
	public string nextSceneName;
	public Anim prefab;
	public GameObject activateAtEnd;
}
