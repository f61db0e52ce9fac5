using UnityEngine;

public class Plug : ReloadableMonoBehaviour
{
    public Material wireMaterial;

    private Transform mRoot;
    private Transform mPlugTail;
    private Transform mWireRoot;

    private Mesh mWireMesh;
    private PlugRotationState mPlugRotationState;

    private Transform mCam;

    private Transform mPlugSpin;

    private Outlet mPlugOutlet;
    private bool mConnected;

	private enum PlugRotationState
    {
        OrientToCord,
        FixedWhileConnected
    }

    public void Reset()
    {
    }

    public void SetPosition(Vector3 origin, Vector3 position)
    {
    }

    public void OnConnectTo(Outlet outlet)
    {
    }

    public void OnRetract()
    {
    }

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
    }
}
