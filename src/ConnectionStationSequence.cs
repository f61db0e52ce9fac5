/*
 * Handles a connection's dispatcher events. On completion it switches the zapper to aimed control
 * and, when the sender has no RootToken in its parents or that token is named teleporterRoot,
 * fires the level-end event; it can also free textures through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConnectionStationSequence : ReloadableMonoBehaviour {

	Transform resultsRoot;
	Transform root;
	AnimationPlayer resultsBoardAnim;
	Transform star1;
	Transform star2;
	Transform star3;

	Anim resultsFlashAnim;

	// resultsfields
	TextField txt_level;
	TextField txt_achievementTitle;
	TextField txt_unlocks;
	TextField txt_zaps;
	TextField txt_powerLevel;
	TextField txt_playerTime;
	TextField txt_timeDescription;
	
	Sprite line;
	bool postpone = true;
	bool postpone2 = true;
	bool reachedResultsEnd;
	static int whichDemoIndex = 0;
	
	
	TextureUnloader textureUnloader;
	
	// Use this for initialization
	void Start () {
		textureUnloader = new TextureUnloader();
	}
	
	/// <summary>
	/// Start must have run first, since the unloader is created there; the flag is set before the
	/// coroutine is started.
	/// </summary>
	void UnloadTextures() {
		
		textureUnloader.unload = true;
		
		StartCoroutine(textureUnloader.OnLoadLevelMemorySaver ());
	}
	
	#region public anim methods

	public void OnConnectionPreStarted(Dispatcher sender) {
	}

	/// <summary>
	/// Leaves the clip on the default wrap mode and ends at once, without waiting a frame.
	/// </summary>
	public IEnumerator ConnectionAnim(ClipState cs) {
		cs.wrapMode = WrapMode.Default;
		yield break;
	}

    public void OnConnectionStarted(Dispatcher sender) {
    }

    public void OnConnectionComplete(Dispatcher sender) {
        ZapperState.inst.scheme = ZapperControlScheme.Aimed;
        // Keeps the current auto-tap time and sets the other limit to 9999.
        ZapperState.inst.pressedThreshold = new ZapperState.ByTimePressedThreshold(this, ZapperState.inst.pressedThreshold.AutoTapTime, 9999);
        RootToken rt = FindParent.InParents<RootToken>(sender.gameObject);
        if (rt == null || rt.name == "teleporterRoot")
            Game.Inst.at_LevelEnds.Invoke(Game.Inst);
    }

    #endregion
}
