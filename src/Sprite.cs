using UnityEngine;

public class Sprite : FlashElement
{
    public int symbol = 0;
    public int zOrder = 0;
    public float alpha = 1f;
    [HideInInspector]
    public bool clickEnabled = true;
    bool mStoredVisible = false;
    public bool mVisible = true;

    internal bool mEnable = true;
    int mHideCount = 0;
    
    // True if this sprite is updated this frame
    [System.NonSerialized]
    public bool dirty = false;

    SpriteBatch mBatch;
    internal Transform mRoot = null;

    public bool visible
    {
        set
        {
            mVisible = value;
        }
    }

    // The area that takes touches, in its local space.
    public Rect collisionBounds;

    // The middle of its collision bounds, in the world.
    public Vector3 center
    {
        get { return transform.TransformPoint(new Vector3(collisionBounds.center.x, collisionBounds.center.y, 0f)); }
    }

    public bool render
    {
        set { visible = value; }
    }

    internal void Initialize(SpriteBatch batch)
    {
        mBatch = batch;
        mRoot = transform;
    }

    public override void EnableRendering(bool enable)
    {
        if(enable) {
            --mHideCount;
        } else {
            ++mHideCount;
        }
        this.mEnable = mHideCount <= 0;
        dirty = true;
    }

    public void SaveVisible() {
    }

    public void LoadVisible() {
    }

    public void TempEnableRendering(bool enable) {
    }

    public void Hide(bool hide) {
        if(hide) {
            ++mHideCount;
        } else {
            --mHideCount;
        }
        this.mEnable = mHideCount <= 0;
        dirty = true;
    }
    
    // Sprite scales that are tiny don't even need to render at all
    public const float kMinimumScaleSq = 0.005625f;
}
