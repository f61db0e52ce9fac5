/*
 * Holds the settings and data types for merging the meshes under an object into one and removing
 * internal faces. It is added from the Mesh menu, and mIsMerged is a public field hidden from the
 * inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mesh/Merge And Remove Internal Faces")]
public class MergeChildrenFX : ReloadableMonoBehaviour {
	public const float mergeCollisionFudgeDist = 0.01f;
	public const string MERGED_BOXES_PREFIX = "MergedBoxes";		 

	/// <summary>
	/// One mesh to merge: its sub-mesh index, the matrix placing it, a triangle work array, and
	/// whether it has a collider.
	/// </summary>
	public class MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
		public int[] triWorkSpace;
		public bool hasCollider;
	}
	
	/// <summary>
	/// A triangle's vertex indices, with isUp and isUsed flags.
	/// </summary>
	public class Triangle {
		public int[] idx;
		public bool isUp;
		public bool isUsed;
	}
	
	public class Rectangle {
		public int index;
		public bool isUp;
		public bool isUsed;

		public void Print() {
		}
	}
	
	/// <summary>
	/// Pairs a transform with a box collider.
	/// </summary>
	private class BoxConverter {
		public Transform t;
		public BoxCollider c;
	}

	public bool stripVertexColors = false;
	public bool stripSecondaryUVs = false;
	public bool stripTangents = false;
	public bool stripNormals = false;
	public bool mergeRectangles = false; // not currently used
	public float upAngle = 20.0f;
	public bool mergeAlignedBoxCollision = false;
	public bool createMeshCollision = false;
	public bool deleteBackfaces = false;
	public bool deleteSides = false;
	public float coplanarDistanceEpsilon = 0.01f;
	public float coplanarAngle = 1.0f;
	public float vertexPositionEpsilon = 0.0001f;

	[HideInInspector]
	public bool mIsMerged = false;
	
	// actual computed epsilon parameters
	float mCosCoplanarAngle = 0.0f;
	float mCoplanarMinFailedDistance = 0.0f;
	float mCoplanarFailedAngle = 0.0f;
	float mVertexPositionMinFailedDistance = 0.0f;

	/// <summary>
	/// Four outcomes for comparing two boxes, starting at Unknown.
	/// </summary>
	enum BoxesAlignedResult {
		Unknown, NotAligned, Aligned, AlignedAndAdjacent
	}
	
	int mRemovedTriangles = 0;
 
	// Per-session API
	public void SetMerged(bool merged) {
	}
	
	public void Merge() {
	}

	private void GetBoxFaceCenters(BoxCollider box, Transform boxT, Vector3[] faceCenters, float extrudeDist) {
	}

	private void RemoveInternalFaces(System.Collections.Generic.List<MeshInstance> meshList) {
	}
	
	/// <summary>
	/// Two Copy overloads, one for vectors with a matrix and one for UV pairs; both take the write
	/// offset by reference.
	/// </summary>
	private void Copy(int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform) {
	}

	private void CopyNormal(int vertexcount, Vector3[] src, Vector3[] dst, ref int offset, Matrix4x4 transform) {
	}
	
	private void Copy(int vertexcount, Vector2[] src, Vector2[] dst, ref int offset) {
	}

	private void CopyColors(int vertexcount, Color[] src, Color[] dst, ref int offset) {
	}  

	private void CopyTangents(int vertexcount, Vector4[] src, Vector4[] dst, ref int offset, Matrix4x4 transform) {
	}
}
