/*
 * An image of the virtual display: the texture it holds.
 */
using UnityEngine;

public class Image : ReloadableMonoBehaviour {
    public Texture2D Texture;
}
