/*
 * Sets up a PlanarStream for this object and keeps a renamed, invisible copy of each spawn
 * template under a FakePrefabs child. Awake does the setup only when TimeControl.commandLine is
 * null; Start then disables the component, and otherwise strips the object down to its Transform.
 * While the component is enabled, LateUpdate writes each stream instance's mask from height tests
 * on decorations and hides a template copy when none of its instances are kept. HidePlane and
 * ShowPlane switch decoration planes and their stream off and on together.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PlanarInstantiator : ReloadableMonoBehaviour
{
    public PlanarStream.SpawnInfo[] spawnInfo = null;
    /// <summary>
    /// Name of the child that holds the template copies; Awake creates it, and LateUpdate and
    /// ImmediateDestroyHack look it up.
    /// </summary>
    public const string fakePrefabsRootName = "FakePrefabs";

    PlanarStream stream = null;

    /// <summary>
    /// Read only in Awake, where it is passed to StreamUtil.PrepareStream.
    /// </summary>
    [System.NonSerialized]
    public Plane inputPlane;

    private Transform root = null;

    /// <summary>
    /// Decoration planes filter instances by height in LateUpdate, and they are the only ones
    /// HidePlane and ShowPlane act on.
    /// </summary>
    public bool isDecoration = false;
    public bool zBuffering = false;
    public int level = 0;

    void Awake()
    {
        if (TimeControl.commandLine == null)
        {
            stream = StreamUtil.PrepareStream(gameObject, inputPlane);

            if (stream != null)
            {
                stream.spawnInfo = spawnInfo;

                for (int i = 0; i < spawnInfo.Length; ++i)
                {
                    // Found or created inside the loop, so the first pass creates FakePrefabs and
                    // later passes reuse it.
                    var templatesRoot = gameObject.transform.Find(fakePrefabsRootName);
                    if (templatesRoot == null)
                    {
                        templatesRoot = new GameObject(fakePrefabsRootName).transform;
                        templatesRoot.SetParent(gameObject.transform, false);
                    }

                    var fakePrefabInstance = spawnInfo[i].template;
                    var fakeinstance = fakePrefabInstance.gameObject;

                    // Unity defers Destroy to the end of the frame, so these components still
                    // exist for the rest of Awake.
                    GameObject.Destroy(fakeinstance.GetComponent<Collider>());
                    GameObject.Destroy(fakeinstance.GetComponent<ObscuringMesh>());
                    GameObject.Destroy(fakeinstance.GetComponent<ObscuringSphere>());

                    // LateUpdate finds the copy by this new name.
                    fakeinstance.name = "Fake_" + fakeinstance.name;

                    fakeinstance.transform.parent = templatesRoot.transform;

					// Moves the copy 10 units on y: down when it sits above 0, up otherwise, so 3
					// becomes -7 and 0 becomes 10.
					if(fakePrefabInstance.transform.localPosition.y > 0){
						fakePrefabInstance.transform.localPosition += new Vector3(0, -10, 0);
					}else{
						fakePrefabInstance.transform.localPosition -= new Vector3(0, -10, 0);
					}
                    // HACK BECASUE OF DaTALOADER SYSTEM...

                    var emptyMat = new Material(Shader.Find("Unlit/Transparent"));
                    // A new material with alpha 0 and the transparent unlit shader is made for
                    // each template, so the copies stay active but unseen.
                    emptyMat.color = new Color(0, 0, 0, 0);

                    Renderer[] renderers = fakePrefabInstance.GetComponentsInChildren<Renderer>();
                    foreach (Renderer renderer in renderers)
                    {
                        renderer.material = emptyMat;
                    }
                }
            }
        }
    }

    void Start()
    {
        root = Actor.Root(gameObject);

        if (TimeControl.commandLine == null)
        {
            // With no command line the component starts disabled, so LateUpdate waits until
            // something re-enables it, such as ShowPlane.
            enabled = false;
        }
        else
        {
            // Otherwise every component except Transform is removed, and this component destroys
            // itself.
            Util.DestroyExceptFor(gameObject, (typeof(Transform)));
            Destroy(this);
        }
    }

    void OnDestroy()
    {
    }

    void LateUpdate()
    {
        // No stream means Awake skipped the setup or PrepareStream returned null.
        if (stream == null)
        {
            return;
        }

        {
            var keep = new List<int>();
            if (stream.instances != null)
            {
                for (int i = 0; i < spawnInfo.Length; ++i)
                {
                    var templatesRoot = root.Find("FakePrefabs");
                    if (templatesRoot != null)
                    {
                        var fakeName = spawnInfo[i].template.gameObject.name;
                        // The copy is matched by the Fake_ name given in Awake; if it is missing,
                        // this spawn index is skipped.
                        var fakeInstanceTransform = templatesRoot.transform.Find(fakeName);

                        if (fakeInstanceTransform != null)
                        {
                            bool isActive = Util.IsActive(fakeInstanceTransform.gameObject);

                            if (!isActive)
                            {
                                // Reactivated each frame, since an earlier frame may have hidden
                                // it for having no kept instances.
                                fakeInstanceTransform.gameObject.SetActive(true);
                            }

                            keep.Clear();
                            foreach (var instance in stream.instances[i])
                            {
                                var relativePosition = root.InverseTransformPoint(instance.worldPoint);

                                // Replaces x and z with the copy's local x and z, so only the
                                // instance's height relative to root varies: relative (5, 2, 7)
                                // with the copy at (1, -8, 3) gives (1, 2, 3).
                                relativePosition +=
                                    new Vector3(fakeInstanceTransform.localPosition.x - relativePosition.x,
                                                0,
                                                fakeInstanceTransform.localPosition.z - relativePosition.z);

                                // Non-decorations keep every instance; decorations keep one only
                                // when ObscuringMesh.ShouldSolidifyAnySingle passes for its
                                // height.
                                if (!isDecoration || ObscuringMesh.ShouldSolidifyAnySingle(zBuffering, relativePosition.y))
                                {
                                    keep.Add(instance.sourceIndex);
                                }
                            }

                            // The mask is 1 for kept source indexes and 0 for the rest;
                            // keep.Contains is a linear search, so the cost grows with count times
                            // kept.
                            if (keep.Count > 0)
                            {
                                for (int j = 0; j < stream.instances[i].count; ++j)
                                {
                                    if (keep.Contains(j))
                                    {
                                        stream.instances[i].mask[j] = 0x01;
                                    }
                                    else
                                    {
                                        stream.instances[i].mask[j] = 0x00;
                                    }
                                }
                            }
                            else
                            {
                                // With nothing kept, the mask is left as it was and the copy is
                                // hidden instead.
                                fakeInstanceTransform.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }



        // NOTE: in some sense, this should be happening out of the View, in the Model,
        // but it propagates to View using the View layer :p
    }

    public void HidePlane(Dispatcher sender = null)
    {
        // Only an enabled decoration acts: it hides the stream through dudup, disables the stream,
        // then disables this component.
        if (enabled && isDecoration)
        {
            if (stream && stream.enabled)
            {
                stream.dudup.SetToHide(this);
                stream.enabled = false;
            }

            enabled = false;
        }
    }

    public void ShowPlane(Dispatcher sender = null)
    {
        // Reverses HidePlane: it enables this component first, then the stream, then shows it
        // through dudup.
        if (!enabled && isDecoration)
        {
            enabled = true;
            if (stream && stream.enabled == false)
            {
                stream.enabled = true;
                stream.dudup.SetToShow(this);
            }
        }
    }

    public void ImmediateDestroyHack()
    {
        if (gameObject != null)
        {
            var templatesRoot = gameObject.transform.Find(fakePrefabsRootName);

            if (templatesRoot == null)
            {
                return;
            }

            // Walks backward because DestroyImmediate removes children at once, which would shift
            // the later indexes in a forward loop.
            for (int i = templatesRoot.childCount - 1; i >= 0; --i)
            {
                GameObject.DestroyImmediate(templatesRoot.GetChild(i).gameObject);
            }
        }
    }
}
