/*
 * Stun controller. Stun picks a stun level by name, fires onStunned and stunnedCallback, and
 * forces the player into this controller. Entering knocks the player away from the stunner and
 * spews the level's gears once. After the level's duration, the step respawns the player or
 * returns control to walking.
 */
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
	/// <summary>
	/// Both events are other names for onStunned and share its handlers.
	/// </summary>
	public event Callback DispatchStunnedCordy { add { onStunned += value; } remove { onStunned -= value; } }
	public event Callback onCordyStunned { add { onStunned += value; } remove { onStunned -= value; } }
	[System.NonSerialized]
	public CallbackList<Callback> stunnedCallback = new CallbackList<Callback>();

	public static CordyStunned instance;

	public bool IsStunned
	{
		get { return mCordy != null && mCordy.controller == (ICordyController)this; }
	}

	public bool grounded
	{
		get { return mCordy != null && mCordy.IsGrounded; }
	}

	// How long the current stun has lasted.
	public float timeStunned
	{
		get { return mTick; }
		set { mTick = value; }
	}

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

	// Takes the stun level of that name, unless stunned already or still cooling down from the last one.
	public void Stun(string name, Transform stunnerRoot)
	{
		// The cooldown is the last stun's, since it is read before the new level replaces it; an
		// mLastTimeStunned of 0 means never stunned. Example: stunned at 10 with cooldown 2, a
		// stun at 11.5 is ignored and one at 12 is taken.
		if (mCordy.controller == (ICordyController)this || (mLastTimeStunned > 0f && Time.time - mLastTimeStunned < stunCooldown))
			return;

		// The first level with that name is used; an unknown name does nothing.
		curStunData = System.Array.Find(stunLevels, data => data.name == name);
		if (curStunData == null)
			return;

		stunDuration = curStunData.duration;
		stunCooldown = curStunData.cooldown;
		stunTriggerRoot = stunnerRoot;
		mLastTimeStunned = Time.time;
		mLostGears = false;

		if (onStunned != null)
			onStunned(this);
		stunnedCallback.Call(this);

		mCordy.RequestController(this, true);
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		instance = this;
		fx = cordy.fx;
		lastSpewedGears = new List<CollectibleGear>();
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
		mTick = 0f;

		ApplyCurrentStunVelocity(true);
	}

	// Knocks the player up and away from the stunner; a lethal stun costs the level's gears once.
	void ApplyCurrentStunVelocity(bool lethal)
	{
		// -1 when the stunner is to the right of the player. The knock is naturalMaxSpeed sideways
		// and half of jumpForce upward.
		float away = stunTriggerRoot != null && stunTriggerRoot.position.x > mCordy.transform.position.x ? -1f : 1f;
		mCordy.plane.vel = new Vector3(away * mCordy.controller_walk.naturalMaxSpeed, mCordy.controller_jump.jumpForce * 0.5f, 0f);

		if (lethal && !mLostGears)
		{
			mLostGears = true;
			SpewGears(curStunData.cost);
		}
	}

	// The player loses up to that many gears; they are dropped around it as gear pickups.
	public void SpewGears(int gearsToDrop, int unrecoverable = 0, bool incoming = false)
	{
		ClearLastSpewed();
		// Capped at the gears held: asking for 5 with 3 held takes 3. Without a gear prefab, the
		// gears are still taken but none drop.
		int count = Mathf.Min(gearsToDrop, GameStatusData.Inst.gearCount);
		if (count <= 0)
			return;

		GameStatus.Inst.gearCount = GameStatusData.Inst.gearCount - count;

		var gearPrefab = Globals.Inst != null ? Globals.Inst.collectibleGearReward : null;
		if (gearPrefab == null)
			return;

		// SpewGear advances i through ref.
		for (int i = 0; i < count;)
			SpewGear(gearPrefab, mCordy.transform.position, Quaternion.identity, ref i, count, unrecoverable, incoming);
	}

	protected void SpewGear(CollectibleGear gearPrefab, Vector3 pos, Quaternion gearRotation, ref int i, int gearRewardCount, int unrecoverable, bool incoming)
	{
		// Offsets centre the row on the player, one unit up: three gears land at -1, 0 and 1.
		var gear = (CollectibleGear)Instantiate(gearPrefab, pos + new Vector3(i - (gearRewardCount - 1) * 0.5f, 1f, 0f), gearRotation);

		// The first unrecoverable gears give nothing back.
		if (i < unrecoverable)
			MakeUnrecoverable(gear, unrecoverable);

		lastSpewedGears.Add(gear);
		++i;
	}

	// Such a gear gives nothing back when picked up again.
	static void MakeUnrecoverable(CollectibleGear gear, int unrecoverable)
	{
		gear.gearEarnAmount = 0;
	}

	void ClearLastSpewed()
	{
		lastSpewedGears.Clear();
	}
	
	// Once the stun has lasted, the player respawns where its level says so, else walks on.
	public void FixedUpdateController()
	{
		mTick += FixedUpdateHandler.DeltaTime;
		if (mTick < stunDuration)
			return;

		// A bot counts when smash, magnet or copter is on.
		bool hasBot = mCordy.smashOn || mCordy.magnetOn || mCordy.copterOn;
		if (curStunData.respawn == RespawnType.Yes || (curStunData.respawn == RespawnType.IfHasBot && hasBot))
			mCordy.Respawn();
		else
			mCordy.RequestController(mCordy.controller_walk, true);
	}
	
	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
	}
}
