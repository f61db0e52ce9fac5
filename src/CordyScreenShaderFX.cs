/*
 * Keeps its root and parent transforms from Awake, in the editor as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CordyScreenShaderFX : ReloadableMonoBehaviour
{
	Transform root;
	Transform parent;

	void Awake()
	{
		root = transform.root;
		parent = transform.parent;
	}

	void OnWillRenderObject()
	{
	}
}
