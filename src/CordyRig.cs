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
		Smug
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
			ResourcesUtil.instance.UnloadTexture(tex);
	}

	void Start()
	{
		Debug.Log("Hideshowcordy");
		Show(this);
	}

	public void SetFacialExpression(FacialExpression expression)
	{
		curExpression = expression;
	}

	public void SetFacialTexture(Texture2D image)
	{
	}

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

	public void SetCustomProp(GameObject prefab)
	{
	}

	public void AddAuxiliaryCustomProp(GameObject prefab)
	{
	}

	public void SetCustomMaterial(Material m)
	{
	}

	public void ClearCustomProp()
	{
	}

	public void ClearCustomMaterial()
	{
	}

	public void BeginManualFX(Dispatcher sender)
	{
		manualFx_InputWasEnabled = Global.instance.cordy.enableInput;
		Global.instance.cordy.enableInput = false;
		++autoHideCount;
		Show(null);
		SetFacialExpression(FacialExpression.Worried);
	}

	public void EndManualFX(Dispatcher sender)
	{
		Global.instance.cordy.enableInput = manualFx_InputWasEnabled;
		--autoHideCount;
		Hide(null);
	}
}
