/*
 * Coroutine that waits frame by frame until the current level has fully streamed in.
 */
using UnityEngine;
using System.Collections;

public class QuitGame : ReloadableMonoBehaviour {

	IEnumerator WaitForForceLoadLevelExit() {
		while (Application.GetStreamProgressForLevel(Application.loadedLevel) < 1) {
			yield return null;
		}
		yield break;
	}
}
