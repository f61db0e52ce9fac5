/*
 * Steps through the PlanarInstantiators in ascending level order, at least five seconds apart. For
 * each, it waits for an active partner connection and no pause, then reports the plane to the
 * monster's satisfy report. While the matching neighbor room overlaps the current room, it turns
 * off hidden default-layer instantiators by id every three seconds. Then it turns on each
 * instantiator whose id is at most the plane's level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Tinkerer : ReloadableMonoBehaviour {
	
	//The interval between FPS measure updates.
	public float updateInterval = 0.2f;
 
 	//Global FPS Count variables
	private float accum;
	private int frames;
    private float timeleft;
 
    // Current FPS, updated once per interval
    private float curFPS;
    private List<float> lastFewFPS = new List<float>();
	private PlanarInstantiator[] planes;
	public GameObject currentRoom;
	public Room[] neighbors;
	private int planeIndex;
 
	void Awake() {
		timeleft = updateInterval;
	}
	
	void Start() {
		Debug.Log("Starting Tinkerer");
		// Only objects active at Start are found; planes created later are never visited.
		planes = GameObject.FindObjectsOfType(typeof(PlanarInstantiator)) as PlanarInstantiator[];
		planeIndex = 0;
		System.Array.Sort(planes, delegate(PlanarInstantiator x, PlanarInstantiator y) {
			return x.level.CompareTo(y.level);
		});
		StartCoroutine(Tinker());  //Starts Tinkerer Routine
	}
	
	IEnumerator Tinker() {
		// planeIndex advances only at the end of a pass, so waits and overlaps hold the current
		// plane.
		while (planeIndex < planes.Length) { //While loop for the duration of the system
			while (!Partner.inst.synNode.connectionActive) {
				yield return null;
			}
			while (PauseManager.instance.isPaused) {
				yield return null;
			}
			Monster.instance.satisfyReport.SetInstantiateInfo(planeIndex + 1, planes[planeIndex]);
			yield return null;
			if (currentRoom != null) {
				// neighbors needs an entry for each plane index and currentRoom needs a Room;
				// while the bounds keep overlapping, this loop repeats without limit.
				while (neighbors[planeIndex].bounds.Intersects(currentRoom.GetComponent<Room>().bounds)) {
					foreach (Transform child in planes[planeIndex].transform) {
						Instantiator instantiator = child.gameObject.GetComponent<Instantiator>();
						if (instantiator != null) {
							GameObject go = instantiator.gameObject;
							// Skips objects off the default layer or currently seen by any camera.
							if (go.layer != 0 || go.renderer.isVisible) continue;
							Instantiator[] all = GameObject.FindObjectsOfType(typeof(Instantiator)) as Instantiator[];
							foreach (Instantiator other in all) {
								if (other.id == instantiator.id) other.TurnOff();
							}
						}
					}
					yield return new WaitForSeconds(3);
				}
				yield return null;
			}
			Instantiator[] instantiators = GameObject.FindObjectsOfType(typeof(Instantiator)) as Instantiator[];
			foreach (Instantiator j in instantiators) {
				// Cumulative: ids from earlier levels are turned on again too.
				if (j.id <= planes[planeIndex].level) j.TurnOn();
			}
			planeIndex++;
			yield return new WaitForSeconds(5);
		}
		yield break;
	}
}
