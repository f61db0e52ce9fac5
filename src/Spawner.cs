/*
 * Creates copies of a prefab under parent at its local origin, keeps at most maxObjects of them
 * alive, and tracks them in a list. Enemy bodies in each copy report their destruction back; that
 * prunes the list and passes the sender on to objectKilledCallbacks. InterruptSpawning stops all
 * later spawns for good, and disabling the component can destroy what was spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : ReloadableMonoBehaviour
{
    public GameObject prefab;
    public int maxObjects;
    public bool destroySpawnedObjectsOnDisable;
    public Transform parent;
    public float respawnDelay;
    /// <summary>
    /// Total number of copies created so far; it is never lowered.
    /// </summary>
    [System.NonSerialized]
    public int numberOfSpawnedObjects;
    [System.NonSerialized]
    public CallbackList<Dispatcher.Callback> objectKilledCallbacks = new CallbackList<Dispatcher.Callback>();
    
    Transform mRoot;
    bool mInterrupted;

    List<GameObject> instantiatedObjects = new List<GameObject>();

    public List<GameObject> activeObjects
    {
        get { return instantiatedObjects; }
    }

    public int maxActiveObjects
    {
        get { return maxObjects; }
        set { maxObjects = value; }
    }

    // The spawned objects still alive and active.
    public int numberOfActiveObjects
    {
        get
        {
            // Reading this removes destroyed or inactive objects from the tracked list.
            instantiatedObjects.RemoveAll(obj => obj == null || !obj.activeInHierarchy);
            return instantiatedObjects.Count;
        }
    }

    public void Spawn(Dispatcher d)
    {
        // Remove objects that have been destroyed or otherwise destructed.
        instantiatedObjects.RemoveAll(delegate (GameObject obj)
        {
            return obj == null;
        });

        // Only destroyed objects were pruned above, so inactive ones still count toward maxObjects
        // here.
        if(instantiatedObjects.Count >= maxObjects || mInterrupted)
            return;


        var go =(GameObject) Instantiate(prefab);

        instantiatedObjects.Add(go);
        numberOfSpawnedObjects++;
        foreach (var enemy in go.GetComponentsInChildren<EnemyBody>())
            enemy.onDestroyed += onObjectKilledCallback;

        // The parent is set before the local pose is zeroed, so the copy sits at the parent's
        // origin, or at the world origin when parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
    }

    void Start()
    {
    }

    // A spawned object was killed: the dead and inactive ones are dropped and the callbacks told.
    public void onObjectKilledCallback(Dispatcher sender)
    {
        // IsChildOf also matches the object itself, so a copy that holds the sender, or is the
        // sender, is removed.
        instantiatedObjects.RemoveAll(obj => obj == null || !obj.activeInHierarchy || (sender != null && sender.transform.IsChildOf(obj.transform)));
        objectKilledCallbacks.Call(sender);
    }

    public void InterruptSpawning()
    {
        mInterrupted = true;
    }

    public void DestroyAllInSpawner()
    {
        instantiatedObjects.ForEach((GameObject go) => Destroy(go));
        instantiatedObjects.Clear();
    }

    /// <summary>
    /// The list is left as it is. Destroyed entries read as null later and are pruned by the next
    /// Spawn or count.
    /// </summary>
    void OnDisable()
    {
        // Destroy objects that were instantiated by this component but still haven't been destroyed.
        if(destroySpawnedObjectsOnDisable)
            instantiatedObjects.ForEach((GameObject go) => Destroy(go));
    }
}
