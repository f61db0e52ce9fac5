using System.Collections.Generic;
using UnityEngine;
using Ninja.WebExport;

/// <summary>
/// DynamicActor which can dyscipline LEGACY components into a fixed timeline.
/// This timeline will NOT repeat or anything, but the GameObject will be
/// destroyed at the end of the timeline, unless it is re-initialized.
///
/// Right now, the component supports Scale, Translation and Euler rotation.
/// Any player objects or other non-gameobject animatables are out of sight
/// for the moment. Raw space effects may be added to the effect, but the
/// effectcast script - which is the only one that knows to reference
/// resources in the properer way - needs some love to have the ability to
/// read objects from the animation data.
///
/// Also limited to keys with linear interpolation only.
/// </summary>
public class Anim: ReloadableMonoBehaviour, System.IDisposable, IDynamicActor {
    /// Which will do an Animation.Blend:
    /// NOTE: "Opaque" upon finishing!
    /// The animation can be constructed so long as it ends with opaque, and has
    /// no keys on the alpha channel. THIS should allow the player to have
    /// one animation for screen dazzle, and another for screen fog, because
    /// either can be played independently!
    public LoopType loopType;

    /// This is only to expose to the editor that we may have other tracks to queue.
    public int currentTrackIndex;

    /// NOTE: Public because Fog FX may read this.
    [System.NonSerialized]
    public float length;  // this duration.

    // Should be trivial to implement elsewhere:
    // Multiply by delta track -> clamp to track length -> Apply layers.
    public float speed;

    // Other users of Anim may sometimes need to know exactly what time this
    // animation is on. Really, hacks should have prevented this. Make member
    // public -- (indirect) Dynamically settable.
    public float time;

    public TimeCategory timeType;  // Game/UI, or anything.

    // Scales the speed of every anim (1 plays them as authored).
    public static float speedScale = 1f;

    /// These are here: (Sacled by 1/40)
    /// - position.x
    /// - position.y
    /// - euler.x
    /// - euler.y
    /// - euler.z
    /// - scale.x
    /// - scale.y
    /// - color.r
    /// - color.g
    /// - color.b
    /// - opacity.
    ///
    /// Nothing more is taken into account. If more effect attributes/options can
    /// be accomodated by deriving the AnimLayer and adding suitable enum kinds,
    /// then by all means - derive.
    SpriteBatch mBatch;
    AnimLayer[] mLayers = null;  // By default use static data stored in assets.
    // Map from layer name to index for Anim Layer lookup.
    Dictionary<string, AnimLayer> mLayerDict;

    // ---------------------------------------------------------------------------
    // Dynamic member variables for Anim.
    // ---------------------------------------------------------------------------

    // Enable or disable rendering the FX mesh.
    bool mRenderEnabled = true;

    // I'm not exactly sure what it is about Anim where we need such semantics, but the whole
    // point here is to play the track only after the current track is done playing. I earlier used
    // mEnabled or something similar and results were blasphemous.
    bool enqueued = false;
    int nextTrack = 0;
    float nextTrackSpeed = 0;
    LoopType nextLoopType = default(LoopType);

    // Its dynamic actions are the names of its tracks: each plays its track forward.
    IEnumerable<string> IDynamicActor.ListDynamicActions() {
        if (mLayers == null || mLayers.Length == 0) {
            yield break;
        }
        foreach (AnimTrack track in mLayers[0].tracks) {
            yield return track.name;
        }
    }

    void IDynamicActor.DoAction(Dispatcher sender, string action) {
        AnimTrack[] tracks = mLayers[0].tracks;
        for (int i = 0; i < tracks.Length; ++i) {
            if (tracks[i].name == action) {
                PlayTrack(i, 1f, loopType);
                return;
            }
        }
    }

    /// This does not let the animation play anymore - and may or may not hide
    /// the object.
    public void EnableRendering(bool enable, bool setLayers = true) {
    }

    /// Must not coexist with SetAnimTrack(string trackName)
    public void SetAnimTrack(Anim anim, AnimTrack[] tracks, int index) {
    }

    /// Plays the track from its start (from its end when the speed is negative).
    public void PlayTrack(int index, float speed, LoopType loopType) {
        enqueued = false;
        SetTrackIndex(index);
        this.speed = speed;
        this.loopType = loopType;
        Reset(speed < 0f ? length : 0f);
    }

    /// Plays the track forward; the overlay is the layer named after the track, if there is one.
    public AnimLayer.OverlayInfo PlayTrack(int index) {
        PlayTrack(index, 1f, loopType);
        AnimTrack[] tracks = mLayers.Length > 0 ? mLayers[0].tracks : null;
        return tracks != null && index >= 0 && index < tracks.Length ? GetOverlay(tracks[index].name) : null;
    }

    public AnimLayer.OverlayInfo GetOverlay(string name) {
        AnimLayer layer;
        if (name == null || mLayerDict == null || !mLayerDict.TryGetValue(name, out layer)) {
            return null;
        }
        return new AnimLayer.OverlayInfo { layer = layer, track = currentTrackIndex, time = time };
    }

    /// A copy of the prefab under the parent, on the layer, playing the tracks the chooser names; it
    /// replaces the copy kept in junk, which is destroyed.
    public static Anim AddOverlayLayerWithJunkBucket(Anim prefab, Transform parent, ref GameObject junk, Delegates.Action onDone,
            System.Func<object, object, List<string>> chooseTracks, LayerNum layer) {
        if (junk != null) {
            Destroy(junk);
        }
        Anim anim = AnimUtil.AddChild(parent.gameObject, prefab);
        junk = anim.gameObject;
        LayerHelper.SetLayerRecursively(junk, (int)layer);
        foreach (string trackName in chooseTracks(null, anim)) {
            ((IDynamicActor)anim).DoAction(null, trackName);
        }
        return anim;
    }

    public Sprite GetSpriteFromAnimation(string spriteName) {
        foreach (Sprite sprite in GetComponentsInChildren<Sprite>(true)) {
            if (sprite.name == spriteName) {
                return sprite;
            }
        }
        return null;
    }

    /// The anim is as long as its layers' longest track of this index.
    public void SetTrackIndex(int index) {
        currentTrackIndex = index;
        length = 0f;
        foreach (AnimLayer layer in mLayers) {
            if (layer.tracks != null && index < layer.tracks.Length) {
                length = Mathf.Max(length, layer.tracks[index].length);
            }
        }
    }

    public void Reset(float time) {
        this.time = time;
        UpdateLayers();
    }

    public void RestartTrack(Dispatcher sender) {
        Reset(speed < 0f ? length : 0f);
    }

    public void EnableLooping(Dispatcher sender) {
        loopType = LoopType.Loop;
    }

    public void DisableLooping(Dispatcher sender) {
        loopType = LoopType.Clamp;
    }

    public void SetSpeedForward(Dispatcher sender) {
        speed = 1f;
    }

    public void SetSpeedPaused(Dispatcher sender) {
        speed = 0f;
    }

    public void SetSpeedBackward(Dispatcher sender) {
        speed = -1f;
    }

    /// This is the proper way to play an animation as soon as the current track has finished.
    /// To make sure that the entire track is used (i.e. to avoid the cutstep) speed, track
    /// and loop type must be passed.
    public void SetNextTrack(int track, float speed, LoopType loopType) {
        enqueued = true;
        nextTrack = track;
        nextTrackSpeed = speed;
        nextLoopType = loopType;
    }

    public AnimLayer this[string layerName] {
        get {
            return mLayerDict[layerName];
        }
    }

    public AnimLayer GetLayer(string layerName) {
        return this[layerName];
    }

    void Update() {
        if (mLayers == null) {
            return;
        }
        UpdateTime();
        UpdateLayers();
    }

    public void Dispose() {
    }

    /// Takes the layers below it, named, and sets them to the current track's time.
    public void Initialize(SpriteBatch batch) {
        mBatch = batch;
        mLayers = GetComponentsInChildren<AnimLayer>(true);
        mLayerDict = new Dictionary<string, AnimLayer>();
        foreach (AnimLayer layer in mLayers) {
            layer.mAnim = this;
            layer.Initialize();
            mLayerDict[layer.name] = layer;
        }
        SetTrackIndex(currentTrackIndex);
        UpdateLayers();
      }

    /// AnimTracks can be shared amongstother, or they can be ANIM-SPECIFIC, in which case tracks are reinstantiated
    /// Each array value will have the SAME LENGTH (this is guaranteed by AnimTrack constructor).
  /// Moves the time on by the speed; past either end of the track it stops there, wraps round or
  /// turns back by the loop type, and a track queued by SetNextTrack starts.
  internal void UpdateTime() {
    time += speed * speedScale * (timeType == TimeCategory.Real ? Time.unscaledDeltaTime : Time.deltaTime);
    if (time >= 0f && time <= length) {
      return;
    }
    switch (loopType) {
      case LoopType.Clamp:
        time = Mathf.Clamp(time, 0f, length);
        break;
      case LoopType.Loop:
        time = Mathf.Repeat(time, length);
        break;
      case LoopType.PingPong:
        time = time > length ? 2f * length - time : -time;
        speed = -speed;
        break;
    }
    if (enqueued) {
      PlayTrack(nextTrack, nextTrackSpeed, nextLoopType);
    }
  }

  internal void UpdateLayers() {
    foreach (AnimLayer layer in mLayers) {
      layer.UpdateNode(currentTrackIndex);
    }
  }
}
