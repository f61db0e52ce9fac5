/*
 * Each frame, hands the VirtualDisplay's motion-blur image to its MotionBlurGrabFX and, as
 * _GrabTex, to every material under this object. It also gives the particle emitters' materials
 * the main camera's projection times the virtual camera's world-to-camera matrix. Start gathers
 * the materials and emitters, inactive ones included, and Update does nothing while the display
 * has no MotionBlurGrabFX.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetGrabTexFX : ReloadableMonoBehaviour {
    List<Material> mMats;
    Renderer[] mRenderers;
    ParticleEmitter[] mEmitters;

	void Start () {
        mRenderers = GetComponentsInChildren<Renderer>(true);
        mMats = new List<Material>();
        foreach (Renderer r in mRenderers) {
            mMats.AddRange(r.materials);
        }
        mEmitters = GetComponentsInChildren<ParticleEmitter>(true);
	}

    void OnDestroy() {
    }

    void Update() {
        MotionBlurGrabFX fx = VirtualDisplay.Instance.MotionBlurGrabFX;
        if (!fx) {
            return;
        }
        Image img = VirtualDisplay.Instance.MotionBlurImage;
        if (img) {
            Texture2D tex = img.Texture;
            fx.grabTexture = tex;
            foreach (Material mat in mMats) {
                mat.SetTexture("_GrabTex", tex);
            }
        }

        Matrix4x4 projMat = Camera.main.projectionMatrix * VirtualDisplay.Instance.VirtualCamera.worldToCameraMatrix;

        foreach (ParticleEmitter emitter in mEmitters) {
            Renderer rend = emitter.GetComponent<Renderer>();
            if (rend) {
                foreach (Material mat in rend.materials) {
                    mat.SetMatrix("_ParticleToScreenSpaceTransform", projMat);
                }
            }
        }
    }
}
