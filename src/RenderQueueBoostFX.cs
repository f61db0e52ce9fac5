/*
 * At Start, raises the render queue of every material on this object and its children, inactive
 * ones included, by renderQueue.
 */
using Ninja.WebExport;
using UnityEngine;

public class RenderQueueBoostFX : ReloadableMonoBehaviour {
    public int renderQueue;

    void Start() {
       Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
       foreach (Renderer r in renderers) {
           foreach (Material mat in r.materials) {
               mat.renderQueue = mat.renderQueue + renderQueue;
           }
       }
    }
}
