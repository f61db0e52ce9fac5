using UnityEngine;
using System.Collections;
using System.Collections.Generic;    

// Unloads the main textures of renderers' materials to save memory, except the textures kept by
// DoNotUnload; mats holds the materials whose texture is unloaded until they are reloaded.
public class TextureUnloader {
    Dictionary<Material, bool> mats = new Dictionary<Material, bool>();
    Dictionary<Texture, bool> excludeTextures;

    public bool unload;

    // When asked to, unloads the textures of every loaded level's renderers, a frame after the call.
    public IEnumerator OnLoadLevelMemorySaver() {
        yield return null;
        if (!unload) yield break;
        unload = false;
        Unload(Object.FindObjectsOfType<Renderer>());
    }

    public void Unload(Transform root) {
        Unload(root.GetComponentsInChildren<Renderer>(true));
    }

    public void Unload(Renderer[] renderers) {
        foreach (Renderer r in renderers) {
            foreach (Material m in r.sharedMaterials) {
                if (m == null || m.mainTexture == null || mats.ContainsKey(m)) continue;
                if (excludeTextures != null && excludeTextures.ContainsKey(m.mainTexture)) continue;
                Resources.UnloadAsset(m.mainTexture);
                mats[m] = true;
            }
        }
    }

    public void Reload(Transform root) {
        Reload(root.GetComponentsInChildren<Renderer>(true));
    }

    // The engine loads an unloaded texture again when it is next used.
    public void Reload(Renderer[] renderers) {
        foreach (Renderer r in renderers) {
            foreach (Material m in r.sharedMaterials) {
                if (m != null) mats.Remove(m);
            }
        }
    }

    public void DoNotUnload(Texture[] textures) {
        foreach (Texture t in textures) {
            DoNotUnload(t);
        }
    }

    public void DoNotUnload(Texture texture) {
        if (excludeTextures == null) excludeTextures = new Dictionary<Texture, bool>();
        excludeTextures[texture] = true;
    }

    // The engine loads every unloaded texture again when it is next used.
    public void ReloadNow() {
        mats.Clear();
    }

    // Reloads everything and forgets the textures it kept.
    public void Kill() {
        ReloadNow();
        ClearDoNotUnloadList();
    }

    public void ClearDoNotUnloadList() {
        excludeTextures = null;
    }
}
