using UnityEngine;
using System.Collections.Generic;    

public class TextureUnloader {
    Dictionary<Material, bool> mats = new Dictionary<Material, bool>();
    Dictionary<Texture, bool> excludeTextures;

    public void Unload(Transform root) {
    }

    public void Unload(Renderer[] renderers) {
    }

    public void Reload(Transform root) {
    }

    public void Reload(Renderer[] renderers) {
    }

    public void DoNotUnload(Texture[] textures) {
    }

    public void DoNotUnload(Texture texture) {
    }

    public void ClearDoNotUnloadList() {
    }
}
