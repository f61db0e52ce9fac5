/*
 * Loads prefabs by resource name through one shared ResourceManager instance.
 */
using UnityEngine;

namespace OctopusBrain
{
  // Prefabs by name, from the resources.
  public class ResourceManager
  {
    static readonly ResourceManager sInst = new ResourceManager();
    public static ResourceManager Inst { get { return sInst; } }

    public GameObject GetPrefab(string name)
    {
      // Gives null when nothing loads under that name, or what loads is not a GameObject.
      return Resources.Load(name, typeof(GameObject)) as GameObject;
    }
  }
}
