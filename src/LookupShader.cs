/*
 * Gives the colour lookup texture to every shader that samples it.
 */
using UnityEngine;

public static class LookupShader
{
	public static void SetTexture(string name, Texture texture)
	{
		Shader.SetGlobalTexture(name, texture);
	}
}
