/*
 * Holds the settings for a camera debug view: the selected Type, one shader for each view, target
 * vertex and triangle counts, and a solid surface material.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class DebugShaders : ReloadableMonoBehaviour 
{
	public Type type;
	
	public Shader shaderWithZ;
	public Shader shaderWithoutZ;
	public Shader shaderNormals;
	public Shader shaderUVs;
	public Shader shaderAlbedo;
	public Shader shaderColor;
	
	public enum Type
	{
		None,
		Overdraw,
		OverdrawWithoutZBuffer,
		VertexNormals,
		UVCoordinates,
		Albedo,
		Color,
		VertexCount,
		TriangleCount
	}
	
	public int vertexCountTarget;
	
	public int triangleCountTarget;
	
	public Material solidSurfaceMaterial;
}
