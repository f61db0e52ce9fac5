using UnityEngine;
using System.Collections.Generic;

public class Spawner : ReloadableMonoBehaviour
{
    public GameObject prefab;
    public int maxObjects;
    public bool destroySpawnedObjectsOnDisable;
    public Transform parent;
    
    Transform mRoot;

    List<GameObject> instantiatedObjects = new List<GameObject>();

    public void Spawn(Dispatcher d)
    {
        // Remove objects that have been destroyed or otherwise destructed.
        instantiatedObjects.RemoveAll(delegate (GameObject obj)
        {
            return obj == null;
        });

        if(instantiatedObjects.Count >= maxObjects)
            return;


        var go =(GameObject) Instantiate(prefab);

        instantiatedObjects.Add(go);

        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
    }

    void Start()
    {
    }

    void OnDisable()
    {
        // Destroy objects that were instantiated by this component but still haven't been destroyed.
        if(destroySpawnedObjectsOnDisable)
            instantiatedObjects.ForEach((GameObject go) => Destroy(go));
    }
}
