using System.Collections.Generic;
using System.Linq;
using Ninja.WebExport;
using UnityEngine;

public class RenderQueueBoostFX : ReloadableMonoBehaviour {
    public int renderQueue;

    void Start() {
       Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
       foreach (Renderer r in renderers) {
           List<Material> manifest = r.materials.Cast<Material>().ToList();

           foreach (Material mat in manifest) {
               mat.renderQueue = mat.renderQueue + renderQueue;
           }
       }
    }
}
