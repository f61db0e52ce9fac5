using System.Collections.Generic;
using UnityEngine;

public class CordyStunned : Dispatcher, ICordyController
{
	public enum RespawnType
	{
		No,
		Yes,
		IfHasBot
	}

	[System.Serializable]
	public class StunLevelData
	{
		public string name;
		public string animName;
		public string soundId;
		public float soundPitch;
		public int cost;
		public float duration;
		public float cooldown;
		public RespawnType respawn;
	}

	public event Callback onStunned;

	public StunLevelData[] stunLevels;

	StunLevelData curStunData;
	[System.NonSerialized]
	public IAnimationState stunnedState;
	float stunDuration;
	float stunCooldown;
	Transform stunTriggerRoot;

	Cordy mCordy;
	CordyFX fx;
	float mTick;
	float mLastTimeStunned;
	bool mLostGears;
	List<CollectibleGear> lastSpewedGears;

	public void Stun(string name, Transform stunnerRoot)
	{
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		fx = cordy.fx;
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
		mTick = 0f;

		ApplyCurrentStunVelocity(true);
	}

	void ApplyCurrentStunVelocity(bool lethal)
	{
	}

	public void SpewGears(int gearsToDrop, int unrecoverable = 0, bool incoming = false)
	{
	}

	protected void SpewGear(CollectibleGear gearPrefab, Vector3 pos, Quaternion gearRotation, ref int i, int gearRewardCount, int unrecoverable, bool incoming)
	{
	}

	static void MakeUnrecoverable(CollectibleGear gear, int unrecoverable)
	{
	}

	void ClearLastSpewed()
	{
	}
	
	public void FixedUpdateController()
	{
	}
	
	public void LeaveController(ICordyController nextController)
	{
	}
}
