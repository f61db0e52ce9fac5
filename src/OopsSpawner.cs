/*
 * The editor's player spawner: CreateInstance waits until the given game time, then places a copy
 * of the prefab at the given position and rotation.
 */
using System.Collections;
using UnityEngine;

public class OopsSpawner : ReloadableMonoBehaviour
{
	public GameObject prefab;

	public IEnumerator CreateInstance(Vector3 position, Quaternion rotation, float time)
	{
		while (Time.time < time)
			yield return null;
		Instantiate(prefab, position, rotation);
	}
}
