/*
 * Draws an iris transition as a mesh that covers the view except for an elliptical opening. The
 * mesh is built once in Start, handed to the object's MeshFilter and renderer if it has them, and
 * reshaped by UpdateMesh. After waitBefore seconds each Update moves it over duration seconds: In
 * closes (mOuterRadius shrinks to 0), Out opens (mInnerRadius grows to mOuterRadius); with
 * destroyOnComplete the object goes waitAfter seconds after it is done. The ring vertices are scaled by
 * mOuterRadius for In and by mInnerRadius for Out, with x stretched by mAspect. For either type,
 * done becomes true once mInnerRadius is at least mOuterRadius. The static shutdown flag halts
 * reshaping for every iris and marks it done. The mesh and material are made here and destroyed in
 * OnDestroy.
 */
using System;
using UnityEngine;


public enum IrisType
{
    In,
    Out,
    TransitionIn,
    TransitionOut,
};

public class Iris : ReloadableMonoBehaviour
{
    public IrisType type = IrisType.In;
    public int resolution = 34;
    public float duration = 0.5f;
    public float waitBefore = 0.5f;
    public float waitAfter = 0;
    public float waitBeforeFrames = 0;
    public float waitAfterFrames = 0;
    public float waitBeforeVisible = 1;
    public int renderQueue = 4000;
    public Shader screenShader;
    public bool destroyOnComplete = false;
    [System.NonSerialized] public bool done = false;
    [System.NonSerialized] public bool wait = false;
    private float mInnerRadius = 0.0f;
    private float mOuterRadius = kFullRadius;
    private Mesh mMesh;
    private Material mMat;
    private float mAspect = 1.7777f;
    private float mElapsed = 0.0f;
    private const float kFullRadius = 1.5f;

    // So we can kill the iris when the game begins: one source of truth
    public static bool shutdown = false;

    void Start()
    {
        InitializeMesh();
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter != null)
            filter.mesh = mMesh;
        if (renderer != null)
            renderer.material = mMat;
    }

    void Update()
    {
        if (done)
            return;
        mElapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01((mElapsed - waitBefore) / duration) : 1;
        if (type == IrisType.In)
            mOuterRadius = kFullRadius * (1 - t);
        else
            mInnerRadius = mOuterRadius * t;
        UpdateMesh();
        if (done && destroyOnComplete)
            Destroy(gameObject, waitAfter);
    }

    void InitializeMesh()
    {
        mMesh = new Mesh();
        mMesh.Clear();	
        // Example: a resolution of 34 gives 4 + 2 × 35 = 74 vertices.
        int totalVertices = 4 + 2 * (resolution + 1);
        Vector3[] vertices = new Vector3[totalVertices];

        vertices[0] = new Vector3(-1.0f, -1.0f, 0.0f);
        vertices[1] = new Vector3(-1.0f, 1.6667f, 0.0f);
        vertices[2] = new Vector3(1.0f, 1.6667f, 0.0f);
        vertices[3] = new Vector3(1.0f, -1.0f, 0.0f);

        // Holds 12 × resolution indices, 408 for 34, which is room for 4 × resolution triangles.
        int[] triangles = new int[resolution * 6 + (2 * (resolution * 3))];

        for (int j = 0; j < 4; ++j)
        {

            // Places four points evenly along the bottom edge at x = -1, -1/3, 1/3 and 1, and the
            // same four along the top edge.
            vertices[4 + j] = new Vector3(-1.0f + j * (2.0f / 3.0f), -1.0f, 0.0f);
            vertices[4 + (resolution+1) + j] = new Vector3(-1.0f + j * (2.0f / 3.0f), 1.6667f, 0.0f);
        }

        int i = 0;
        // A fan anchored at vertex 0, each triangle using two consecutive vertices starting from
        // index 4.
        for (i = 0; i < resolution; ++i)
        {
            int index = 4 + i;

            triangles[i * 3] = 0;
            triangles[i * 3 + 1] = index;
            triangles[i * 3 + 2] = index + 1;
        }

        for (int j = i * 3, start = 4; j < (resolution * 6); j += 6, start += 4)
        {
            triangles[j] = start;
            triangles[j + 1] = start + 1;
            triangles[j + 2] = start + 3;

            triangles[j + 3] = start + 1;
            triangles[j + 4] = start + 2;
            triangles[j + 5] = start + 3;
        }

        int k = resolution * 6;
        i = 4 + (resolution + 1) + (resolution - 1);
        // A second fan anchored at vertex 1, walking down from index 2 × resolution + 4. For 34 it
        // gives 33 triangles.
        for (; i > 4 + (resolution + 1); --i, k += 3)
        {
            triangles[k] = 1;
            triangles[k + 1] = i;
            triangles[k + 2] = i - 1;
        }

        mMesh.vertices = vertices;
        mMesh.triangles = triangles;

        // Both the material and the mesh are made at runtime, so OnDestroy must free them. Queue
        // 4000 is Unity's Overlay queue, drawn after geometry and transparent objects.
        mMat = new Material(screenShader);
        mMat.renderQueue = renderQueue;
        // Marks the mesh dynamic because UpdateMesh rewrites its vertices.
        mMesh.MarkDynamic();

        UpdateMesh();
    }

    void UpdateMesh()
    {
        // With shutdown set, the mesh is left untouched and the iris reports done at once.
        if(shutdown)
        {
            done = true;
            return;
        }
        // Build vertices
        Vector3[] vertices = mMesh.vertices;
        // The middle of the y range from -1 to 1.6667, about (0, 0.333).
        Vector3 center = new Vector3(0.0f, (1.6667f + -1.0f) / 2.0f, 0.0f);
        // Example: a resolution of 34 gives a step of about 0.185 radians.
        float angle = (float)(Math.PI * 2 / resolution);
        // Works out to about π − 0.6435 / 2 ≈ 2.820 radians.
        float angleOffset = ((float)Math.PI) - ((float)Math.Atan2((1.6667f - (-1.0f)), 1.7777f*2.0f) / 2.0f);

        vertices[0] = center;

        if (type == IrisType.In)
        {
            // Each vertex starts as the center
            int i = 1;
            for (; i < resolution + 2; ++i)
            {
                // Vertex i sits at angleOffset + (i − 1) × step. Vertex resolution + 1 lands one
                // full turn later, on the same point as vertex 1, which closes the ring. x is
                // scaled by radius times mAspect and y by radius alone, so the ring is wider than
                // it is tall.
                vertices[i] = new Vector3(center.x + (Mathf.Cos(angleOffset + ((i - 1) * angle)) * mOuterRadius * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i - 1) * angle)) * mOuterRadius), 0.0f);
            }

            //Update four corners only if iris has translated larger than corner during contraction phase
            if (mOuterRadius > 1.0f)
            {
                // Above radius 1, the slots after the ring hold the four view corners; for 34
                // these are 36, 37, 72 and 73.
                vertices[i] = new Vector3(-1.0f, 1.6667f, 0.0f);
                vertices[i + 1] = new Vector3(1.0f, 1.6667f, 0.0f);

                vertices[i + (resolution + 2)] = new Vector3(-1.0f, -1.0f, 0.0f);
                vertices[i + 1 + (resolution + 2)] = new Vector3(1.0f, -1.0f, 0.0f);
            }
            else
            {
                // At radius 1 or below, those same four slots are placed on the ring instead.
                vertices[i] = new Vector3(center.x + ((Mathf.Cos(angleOffset + ((i - 1) * angle)) * mOuterRadius) * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i - 1) * angle)) * mOuterRadius), 0.0f);
                vertices[i + 1] = new Vector3(center.x + ((Mathf.Cos(angleOffset + ((i) * angle)) * mOuterRadius) * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i) * angle)) * mOuterRadius), 0.0f);

                vertices[i + (resolution + 2)] = new Vector3(center.x + ((Mathf.Cos(angleOffset + ((i - 1) * angle)) * mOuterRadius) * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i - 1) * angle)) * mOuterRadius), 0.0f);
                vertices[i + 1 + (resolution + 2)] = new Vector3(center.x + ((Mathf.Cos(angleOffset + ((i) * angle)) * mOuterRadius) * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i) * angle)) * mOuterRadius), 0.0f);
            }
        }
        else
        {
            // Each vertex starts as a point on the circle + center offset
            for (int i = 1; i < resolution + 2; ++i)
            {
                vertices[i] = new Vector3(center.x + ((Mathf.Cos(angleOffset + ((i - 1) * angle)) * mInnerRadius) * mAspect),
                        center.y + (Mathf.Sin(angleOffset + ((i - 1) * angle)) * mInnerRadius), 0.0f);
            }

            // Each VBO will have the same translation/vector curve.
            for (int i = 4 + (resolution + 2); i < vertices.Length; ++i)
                vertices[i] = center + vertices[i - (resolution + 2)];
        }

        // Mesh.vertices returns a copy, so the edits above take effect only once assigned back
        // here.
        mMesh.vertices = vertices;

        // Both branches test the same thing. With the starting 0 and 1.5, done begins false.
        done = (this.type == IrisType.In) ? (mOuterRadius <= mInnerRadius) : (mInnerRadius >= mOuterRadius);
    }

    void OnDestroy()
    {
        // The material and mesh were created at runtime and are not freed with the component, so
        // both are destroyed here.
        if ( mMat != null )
        {
            DestroyImmediate(mMat);
        }
        if ( mMesh != null )
        {
            DestroyImmediate(mMesh);
        }
    }        
}
