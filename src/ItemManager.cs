/*
 * The level's loose items (effects, bullets, spike balls), found by their object names. CreateItem
 * takes a new one in; CleanItem plays an item's fade-out animation and removes it after the delay;
 * CleanItems removes every copy of a prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ItemManager
{
	public static Transform CreateItem(Transform item)
	{
		item.gameObject.SetActive(true);
		return item;
	}

	public static GameObject[] GetActiveObjects(string name)
	{
		var found = new List<GameObject>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.gameObject.activeInHierarchy)
				found.Add(t.gameObject);
		return found.ToArray();
	}

	public static IEnumerator CleanItem(GameObject item, string anim, float delay)
	{
		Animation a = item.GetComponent<Animation>();
		if (a != null && a[anim] != null)
			a.Play(anim);
		yield return new WaitForSeconds(delay);
		if (item)
			Object.Destroy(item);
	}

	public static IEnumerator CleanItems(string prefabName)
	{
		foreach (GameObject item in GetActiveObjects(prefabName + "(Clone)"))
			Object.Destroy(item);
		yield break;
	}
}
