/*
 * After an optional delay, loads a scene and then lines the loaded level up with this object. It
 * searches objects tagged Level for one holding a LoadLevelReference other than this one. It moves
 * that object's Home child, or the object itself, to this position and combines the rotations.
 * onFinishedLoading is raised whether or not a match was found.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the indicated level, positioning it or offsetting it based on our transform.
/// </summary>
public class LoadLevelReference : Dispatcher 
{
	public string levelName;
	public float delay = 0;
	public bool additive = false;
	public bool async = false;
	
	// -------------------------------
	public event Dispatcher.Callback onFinishedLoading = delegate {};
	
    // -------------------------------
    IEnumerator Start() 
	{
		if(delay > 0)
			yield return new WaitForSeconds(delay);
		
		// Load it
		if (async) 
		{
			// The async path always loads additively, whatever additive says, and checks isDone
			// once per frame.
			AsyncOperation op = Application.LoadLevelAdditiveAsync(levelName);
			while (op.isDone == false)
				yield return new WaitForEndOfFrame();
		}
		else
		{
			if( additive )
				Application.LoadLevelAdditive( levelName );
			else
				Application.LoadLevel( levelName );
			yield return null;
		}
		
		GameObject[] all = GameObject.FindGameObjectsWithTag("Level");
		
		GameObject targetObject = null;
		
		foreach(GameObject go in all)
		{
			LoadLevelReference[] references = Interfaces.GetLevelReferences(Application.loadedLevelName, go);
			
			foreach( LoadLevelReference lr in references)
			{
				if( lr != this )
				{
					targetObject = go;
					break;
				}
			}
			
			if(targetObject != null)
				break;
		}
			
		if( targetObject != null )
		{
            bool found;

            Transform target = Components.FindNameInHierarchy("Home", targetObject.transform, out found);

            if( !found )
			    target = targetObject.transform;

			Transform me = transform;
			
            // Example: with me at (10,0,0) and the target at (2,0,0), diff is (8,0,0), which puts
            // the target at (10,0,0). Only the target and its descendants move.
            Vector3 diff = me.position - target.position;

			target.position += diff;
			target.rotation *= me.rotation;
		
			DebugUtils.Log("-- Superimposing level: " + levelName + " local pos: "+diff);	
			
		}
		else
		{
            Debug.Log("object is: " + targetObject);
        }
		
		onFinishedLoading(this);
	}
}
