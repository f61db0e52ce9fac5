/*
 * Helpers for Anim prefabs: AddChild puts a copy of an Anim prefab under a parent object and
 * returns the copy's Anim, readied by its sprite batch so its layers can be used at once.
 */
using UnityEngine;

public static class AnimUtil
{
    public static Anim AddChild(GameObject parent, Anim prefab)
    {
        Anim anim = (Anim)Object.Instantiate(prefab);
        anim.transform.parent = parent.transform;
        anim.transform.localPosition = Vector3.zero;
        anim.GetComponent<SpriteBatch>().Reinitialize();
        return anim;
    }
}
