/*
 * Button with a pressed state that raises onPressed and onReset. Press() flips the state. It is
 * called from the plug's collisions, and one frame after entry from heavy enough non-kinematic
 * bodies in the trigger. Press(sender) and Reset(sender) only ever set one state. With autoReset,
 * a press schedules a reset after resetDelay. Awake gives the button its own mesh and material,
 * and a dev-control restart unpresses it and presses again if a qualifying body is still in the
 * trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Gameplay/Push Button")]
public class PushButton : Dispatcher, IPressable
{
    public const float minPushMass = 0.02f;

    /// <summary>
    /// The events start with empty delegates, so they can be raised without null checks.
    /// </summary>
    public event Callback onPressed = delegate {};
    public event Callback onReset = delegate {};

    public float depressDistance;
    public float depressTime;
    public bool autoReset;
    public float resetDelay;

    Transform mPlug;
    PushButtonPlug mPushPlug;

    public bool pressed;
    // If the sender turns us off then we stay pressed
    [HideInInspector]
    public bool fullyDepressed;

    public Texture litUpTexture;
    AudioSource mSfx;

    Texture mDarkTexture;

    Material mMaterial;

    List<Collider> collidersInTrigger = new List<Collider>();

    /// <summary>
    /// Does nothing when already pressed. It stops every coroutine, including a pending auto reset
    /// or delayed trigger press, and does not start an auto reset.
    /// </summary>
    public void Press(Dispatcher sender)
    {
        if (pressed)
        {
            return;
        }
        
        StopAllCoroutines();

        pressed = true;
        
        onPressed(this);
    }
    /// <summary>
    /// Does nothing when not pressed; it also stops every coroutine.
    /// </summary>
    public void Reset(Dispatcher sender)
    {
        if (!pressed)
        {
            return;
        }
        
        StopAllCoroutines();

        pressed = false;

        onReset(this);
    }

    /// <summary>
    /// Plays the sound if the Sound child had one, then toggles the state. Only a press with
    /// autoReset queues HandleAutoReset. Stopping it by name works because it is also started by
    /// name.
    /// </summary>
    public void Press()
    {
        if (mSfx != null)
        {
            Game.Audio2D.PlayClip(mSfx);
        }
        
        // A reset still pending from an earlier press would clear this one
        StopCoroutine("HandleAutoReset");

        // Activate the logic immediately without waiting
        if (pressed)
        {
            pressed = false;
            onReset(this);
        }
        else
        {
            pressed = true;
            onPressed(this);
        }

        if (pressed && autoReset)
        {
            StartCoroutine("HandleAutoReset");
        }
    }

    void OnTriggerEnter(Collider c)
    {
        Rigidbody body = c.rigidbody;

        if (body == null || body.isKinematic)
        {
            return;
        }

        // Bodies below minPushMass are ignored. Each qualifying entry leads to one Press a frame
        // later, so a second entry toggles the button back.
        if (body.mass < minPushMass)
        {
            return;
        }

        // Kept for OnRestart; each collider appears in the list once.
        if (!collidersInTrigger.Contains(c))
        {
            collidersInTrigger.Add(c);
        }

        StartCoroutine(DoPostTriggerEnter(c));
    }

    private IEnumerator DoPostTriggerEnter(Collider c)
    {
        yield return null;

        Press();
    }

    void OnTriggerExit(Collider c)
    {
        collidersInTrigger.Remove(c);
    }

    protected void Start()
    {
        // The plug is a child named Button; it gets a PushButtonPlug if it has none and is wired
        // back to this button.
        Transform t = transform.Find("Button");
        
        if (t != null)
        {
            mPlug = t;
            
        }

        if (mPlug != null)
        {
            PushButtonPlug plug = mPlug.GetComponent<PushButtonPlug>();

            if (plug == null)
            {
                plug = mPlug.gameObject.AddComponent<PushButtonPlug>();
            }

            mPushPlug = plug;

            mPushPlug.pushButton = this;
        }

        t = transform.Find("Sound");
        if (t != null)
        {
            mSfx = t.GetComponent<AudioSource>();
        }
    }

    private void OnDestroy()
    {
        Game.DevControls.RemoveControl(OnRestart);
    }

    protected override void Awake()
    {
        var go = renderer.gameObject;
        
        // Reading renderer.material makes a per-renderer copy, and its texture is kept as the dark
        // texture for OnRestart.
        mDarkTexture = go.renderer.material.mainTexture;
        
        var mf = go.GetComponent<MeshFilter>();
        
        // MeshFilter.mesh returns this filter's own mesh instance, so shifting its UVs leaves
        // other buttons alone.
        Mesh mesh = mf.mesh;
        
        mesh.name = name + "_mesh";
        
        Vector2[] uvs = mesh.uv;
        
        // Every UV moves by dx = 1/128 + 0.5/256 = 0.009765625 and dy = 0.5/256 = 0.001953125.
        float dx = 1f/128f + 0.5f/256f;
        float dy = 0.5f/256f;
        
        for (int i = 0; i < uvs.Length; i++)
        {
            var uv = uvs[i];
            uv.x += dx;
            uv.y += dy;
            uvs[i] = uv;
        }
        
        mesh.uv = uvs;

        // A further copy with the lit texture becomes the shared material.
        mMaterial = new Material(go.renderer.material);

        mMaterial.name = name;
        
        mMaterial.mainTexture = litUpTexture;
        
        go.renderer.sharedMaterial = mMaterial;

        // Registered here and removed in OnDestroy.
        Game.DevControls.AddControl(OnRestart);

        base.Awake();
    }

    // Dev control for resetting this to initial state
    void OnRestart(bool firstTime = true)
    {
        fullyDepressed = false;

        DoOnReset();
        
        var go = renderer.gameObject;
        go.renderer.material.mainTexture = mDarkTexture;

        // After the reset, the first remaining collider whose body is non-kinematic and heavy
        // enough presses the button once; destroyed colliders are skipped.
        foreach (Collider c in collidersInTrigger)
        {
            if (c == null)
                continue;

            Rigidbody body = c.rigidbody;

            if (body == null || body.isKinematic)
            {
                continue;
            }

            if (body.mass < minPushMass)
            {
                continue;
            }

            Press();
            break;
        }
    }

    void DoOnReset()
    {
        StopAllCoroutines();
        if (pressed)
        {
            pressed = false;
            onReset(this);
        }
    }

    /// <summary>
    /// Waits resetDelay, then unpresses the button and raises onReset without checking the state.
    /// </summary>
    IEnumerator HandleAutoReset()
    {
        yield return new WaitForSeconds(resetDelay);

        pressed = false;
        onReset(this);
    }

    /// <summary>
    /// The presser's collision is ignored; only an unpressed button can be pressed.
    /// </summary>
    public bool CanPress(Collision presserCollision)
    {
        return !pressed;
    }

    public bool ShouldDisableOnPress()
    {
        return !autoReset;
    }
}
