using UnityEngine;

public class MeshExtrusion {

	public class Edge {
		public int[] vertexIndex = new int[2];
		public int[] faceIndex = new int[2];
	}

	public static void ExtrudeMesh( Mesh srcMesh, Mesh extrudedMesh, Matrix4x4[] extrusion, bool invertFaces ) {
		MeshExtrusion.ExtrudeMesh(srcMesh,extrudedMesh,extrusion,null,invertFaces);
	}

	public static void ExtrudeMesh( Mesh srcMesh, Mesh extrudedMesh, Matrix4x4[] extrusion, Edge[] edges, bool invertFaces ) {
		Vector3[] inputVertices = srcMesh.vertices;
		Vector3[] inputNormals = srcMesh.normals;
		Vector4[] inputTangents = srcMesh.tangents;
		Vector2[] inputUV = srcMesh.uv;
		Color[] inputVertexColors = srcMesh.colors;

		// Create Normals
			// if the provided mesh has no normals, use a default face normal algorithm
			if( inputNormals==null || inputNormals.Length==0 ) {
				inputNormals = new Vector3[inputVertices.Length];
				inputTangents = new Vector4[inputVertices.Length];
				for( int i=0; i+2<inputVertices.Length; i+=3 ) {
					int i0 = i+0;
					int i1 = i+1;
					int i2 = i+2;
					Vector3 faceNormal = Vector3.Cross(inputVertices[i1]-inputVertices[i0], inputVertices[i2]-inputVertices[i0]);
					if( invertFaces ) faceNormal = -faceNormal;
					inputNormals[i0] = faceNormal.normalized;
					inputNormals[i1] = faceNormal.normalized;
					inputNormals[i2] = faceNormal.normalized;
					inputTangents[i0] = new Vector4( inputNormals[i0].z, inputNormals[i0].z, -inputNormals[i0].x-inputNormals[i0].y, 0.0f );
					inputTangents[i1] = new Vector4( inputNormals[i0].z, inputNormals[i0].z, -inputNormals[i0].x-inputNormals[i0].y, 0.0f );
					inputTangents[i2] = new Vector4( inputNormals[i0].z, inputNormals[i0].z, -inputNormals[i0].x-inputNormals[i0].y, 0.0f );
				}
			}

		// Create cap uv's
			// if the provided mesh has no UV map, create one (neccessary for meshe's using Standard shader and alphestest)
			if( inputUV==null || inputUV.Length==0 ) {
				inputUV = new Vector2[inputVertices.Length];

				// the caps get a UV of the center of the cap
				Vector2 centroid = new Vector2( 0.0f, 0.0f );
				for( int i=0; i+2<inputVertices.Length; i+=3 ) {
					centroid += new Vector2( inputVertices[i+0].x, inputVertices[i+0].y );
					centroid += new Vector2( inputVertices[i+1].x, inputVertices[i+1].y );
					centroid += new Vector2( inputVertices[i+2].x, inputVertices[i+2].y );
				}
				centroid /= (float) inputVertices.Length;
				for( int i=0; i<inputVertices.Length; i++ ) {
					inputUV[i] = centroid;
				}
			}

		// Store the results
			srcMesh.vertices = inputVertices;
			srcMesh.normals = inputNormals;
			srcMesh.tangents = inputTangents;
			srcMesh.uv = inputUV;
			srcMesh.colors = inputVertexColors;		
	}
}
