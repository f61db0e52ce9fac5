using UnityEngine;

[ExecuteInEditMode]
public class CordyScreenShaderFX : ReloadableMonoBehaviour
{
	Transform root;
	Transform parent;

	void Awake()
	{
	}

	void OnWillRenderObject()
	{
	}
}
