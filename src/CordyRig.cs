/*
 * Rig for the player model. Faces are textures on a copy of the screen material made on first use,
 * and props are copies of prefabs parented to the head joint. The body's material can be swapped
 * and restored. Hide raises the base autoHideCount, while Show only turns the screen renderer on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CordyRig : Rig
{
	public enum FacialExpression
	{
		Faceless,
		Cheerful,
		VeryHappy,
		Yelling,
		Sad,
		Angry,
		Worried,
		Smug,
		Max
	}

	public SkinnedMeshRenderer body;
	public MeshRenderer screen;
	public Transform rootJoint;
	public Transform headJoint; //"neck_001" -> one up for non-weird rotation
	public Transform chestJoint;
	public Transform rightHandJoint;
	public Transform leftHandJoint;
	public Texture2D defaultScreenImage;

	[System.NonSerialized]
	public Anim faceFlash;
	int cheerfulExpressionTrack;
	int veryHappyExpressionTrack;
	int yellingExpressionTrack;
	int sadExpressionTrack;
	int angryExpressionTrack;

	int curExpressionTrack = -1;
	FacialExpression curExpression;

	public Texture2D cheerfulFaceTexture;
	public Texture2D smugFaceTexture;
	public Texture2D sadFaceTexture;
	public Texture2D worriedFaceTexture;
	public Texture2D blankFaceTexture;

	[System.NonSerialized]
	public bool autoApplyEquippedOnStart;

	Material mScreenMaterial;
	Material mOrigBodyMaterial;
	Texture2D mBaseImage;

	Transform mProp;
	List<Transform> mAuxProps;

	bool manualFx_InputWasEnabled;

	protected override void Awake()
	{
		base.Awake();
	}

	void UnloadTexture(Texture2D tex)
	{
		if (tex)
			Resources.UnloadAsset(tex);
	}

	void Start()
	{
		Debug.Log("Hideshowcordy");
		Show(null);
	}

	/// <summary>
	/// Expressions with no texture of their own (VeryHappy, Yelling, Angry, Max) show the base
	/// image.
	/// </summary>
	public void SetFacialExpression(FacialExpression expression)
	{
		curExpression = expression;
		switch (expression)
		{
			case FacialExpression.Faceless: SetFacialTexture(blankFaceTexture); break;
			case FacialExpression.Cheerful: SetFacialTexture(cheerfulFaceTexture); break;
			case FacialExpression.Sad: SetFacialTexture(sadFaceTexture); break;
			case FacialExpression.Worried: SetFacialTexture(worriedFaceTexture); break;
			case FacialExpression.Smug: SetFacialTexture(smugFaceTexture); break;
			default: SetFacialTexture(null); break;
		}
	}

	// Shows the image on the face screen, through a material of the rig's own; null brings back the
	// screen's first image (or the default one).
	public void SetFacialTexture(Texture2D image)
	{
		if (mScreenMaterial == null)
		{
			mScreenMaterial = new Material(screen.material);
			mBaseImage = mScreenMaterial.mainTexture as Texture2D ?? defaultScreenImage;
			screen.material = mScreenMaterial;
		}
		mScreenMaterial.mainTexture = image != null ? image : mBaseImage;
	}

	/// <summary>
	/// The copied material is destroyed with the rig, and the sad face texture is unloaded with
	/// Resources.UnloadAsset.
	/// </summary>
	void OnDestroy()
	{
		SetFacialTexture(null);

		if (mScreenMaterial)
			Destroy(mScreenMaterial);

		UnloadTexture(sadFaceTexture);

		if (mScreenMaterial)
			Destroy(mScreenMaterial);
	}

    public void Hide(Dispatcher sender = null)
    {
        ++autoHideCount;
    }

    public void Show(Dispatcher sender = null)
    {
        screen.enabled = true;
    }

	// A costume prop: a copy of the prefab worn on the head, replacing the props worn before.
	public void SetCustomProp(GameObject prefab)
	{
		ClearCustomProp();
		if (prefab != null)
			mProp = WearProp(prefab);
	}

	/// <summary>
	/// Extra props pile up until ClearCustomProp removes them along with the main prop.
	/// </summary>
	public void AddAuxiliaryCustomProp(GameObject prefab)
	{
		if (mAuxProps == null)
			mAuxProps = new List<Transform>();
		mAuxProps.Add(WearProp(prefab));
	}

	/// <summary>
	/// The prefab's own local position and rotation place the copy relative to the head.
	/// </summary>
	Transform WearProp(GameObject prefab)
	{
		Transform prop = ((GameObject)Instantiate(prefab)).transform;
		prop.parent = headJoint;
		prop.localPosition = prefab.transform.localPosition;
		prop.localRotation = prefab.transform.localRotation;
		return prop;
	}

	// The body wears the material until cleared; clearing brings back the body's own.
	public void SetCustomMaterial(Material m)
	{
		// Only the first material set is remembered as the original. ClearCustomMaterial forgets
		// it, so the next set captures it afresh.
		if (mOrigBodyMaterial == null)
			mOrigBodyMaterial = body.sharedMaterial;
		body.sharedMaterial = m;
	}

	public void ClearCustomProp()
	{
		if (mProp)
			Destroy(mProp.gameObject);
		mProp = null;
		if (mAuxProps != null)
		{
			foreach (Transform prop in mAuxProps)
				if (prop)
					Destroy(prop.gameObject);
			mAuxProps.Clear();
		}
	}

	public void ClearCustomMaterial()
	{
		if (mOrigBodyMaterial != null)
			body.sharedMaterial = mOrigBodyMaterial;
		mOrigBodyMaterial = null;
	}

	/// <summary>
	/// Input is turned off, and its old state is kept for EndManualFX; the face shows Worried.
	/// </summary>
	public void BeginManualFX(Dispatcher sender)
	{
		manualFx_InputWasEnabled = Cordy.Inst.input.enabled;
		Cordy.Inst.input.enabled = false;
		++autoHideCount;
		Show(null);
		SetFacialExpression(FacialExpression.Worried);
	}

	public void EndManualFX(Dispatcher sender)
	{
		Cordy.Inst.input.enabled = manualFx_InputWasEnabled;
		// End lowers the count and Hide raises it again, so a Begin/End pair leaves autoHideCount
		// one above where it started.
		--autoHideCount;
		Hide(null);
	}
}
