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

    // The plug's speed, in units a second, at which a thrown ball keeps it (Ball's default
    // throwFactor 3000 over a 0.02 s physics step).
    const float kMaxPullSpeed = 60f;
    private Vector3 mLastPosition;
    private float mPullSpeed;

    // Lets go of its outlet and holds still.
    public void Reset()
    {
        OnRetract();
        mPullSpeed = 0;
        mLastPosition = mRoot.position;
    }

    // The plug at position on a cord running from origin: it faces along the cord unless connected,
    // and the wire is stretched between the two.
    public void SetPosition(Vector3 origin, Vector3 position)
    {
        float dt = Time.deltaTime;
        mPullSpeed = dt > 0 ? (position - mLastPosition).magnitude / dt : 0;
        mLastPosition = position;
        mRoot.position = position;
        if (mPlugRotationState == PlugRotationState.OrientToCord && position != origin)
        {
            mRoot.rotation = Quaternion.LookRotation(position - origin);
        }
        Vector3 side = Vector3.Cross(position - origin, mCam != null ? mCam.forward : Vector3.forward).normalized * 0.05f;
        mWireMesh.vertices = new Vector3[] { origin - side, origin + side, position - side, position + side };
        mWireMesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        mWireMesh.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
    }

    // 0 for a still plug up to 1 at kMaxPullSpeed.
    public float GetPullSpeed()
    {
        return Mathf.Clamp01(mPullSpeed / kMaxPullSpeed);
    }

    public void OnConnectTo(Outlet outlet)
    {
        mPlugOutlet = outlet;
        mConnected = true;
        mPlugRotationState = PlugRotationState.FixedWhileConnected;
        mRoot.position = outlet.transform.position;
        mRoot.rotation = outlet.transform.rotation;
        outlet.DoPlug();
    }

    public void OnRetract()
    {
        if (mConnected)
        {
            mConnected = false;
            mPlugOutlet.DoUnplug();
        }
        mPlugOutlet = null;
        mPlugRotationState = PlugRotationState.OrientToCord;
    }

    private void Awake()
    {
        mRoot = transform;
        mPlugTail = transform.Find("Tail");
        mCam = Camera.main != null ? Camera.main.transform : null;
        mWireMesh = new Mesh();
        mWireMesh.name = "Wire";
        mWireRoot = new GameObject("Wire").transform;
        mWireRoot.gameObject.AddComponent<MeshFilter>().mesh = mWireMesh;
        mWireRoot.gameObject.AddComponent<MeshRenderer>().sharedMaterial = wireMaterial;
        mLastPosition = mRoot.position;
    }

    private void OnDestroy()
    {
        if (mWireRoot != null)
        {
            Destroy(mWireRoot.gameObject);
        }
        Destroy(mWireMesh);
    }

    // While connected, the plug stays in its outlet, as the outlet moves.
    private void Update()
    {
        if (mConnected)
        {
            mRoot.position = mPlugOutlet.transform.position;
        }
    }
}
