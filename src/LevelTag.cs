/*
 * Checks, sets or clears a tag stored on a level's saved status. The check raises onHadTag or
 * onMissingTag with the original sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelTag : Dispatcher 
{
	public string tagName;
	public string sceneNameOverride;
	public bool autoCheckOnStart;
	
	// ---------------------------------
	public event Dispatcher.Callback onHadTag = delegate{};
	public event Dispatcher.Callback onMissingTag = delegate{};

	// ---------------------------------
	void Start()
	{
		if(autoCheckOnStart)
			CheckTag(this);
	}
	
	// ---------------------------------
	public void CheckTag( Dispatcher sender )
	{
		StartCoroutine( Check( sender ) );
	}

    IEnumerator Check( Dispatcher sender )
    {
        // Resumes on the next frame, after the current frame's Start calls have run.
        yield return 0;
        // An empty override means the current scene. The override must not be null.
        string sceneName = sceneNameOverride.Length == 0 ? Application.loadedLevelName : sceneNameOverride;
	
		bool has = GameStatusData.Inst.levelData[ Game.LevelIndex( sceneName ) ].levelTags.Contains( tagName );
		
		if( has )
			onHadTag( sender );
		else
			onMissingTag( sender );
    }
	
	// ---------------------------------
	public void SetTag( Dispatcher sender )
	{
        string sceneName = sceneNameOverride.Length == 0 ? Application.loadedLevelName : sceneNameOverride;
		// Replaces the level's whole tag list with this one tag, then saves at once.
		GameStatusData.Inst.levelData[ Game.LevelIndex( sceneName ) ].levelTags = new string[1] {tagName};
		
		GameStatusData.Inst.Save();
	}
	
	// ---------------------------------
	public void ClearTag( Dispatcher sender )
	{
        string sceneName = sceneNameOverride.Length == 0 ? Application.loadedLevelName : sceneNameOverride;
		// Clears every tag on the level, not only tagName, then saves.
		GameStatusData.Inst.levelData[ Game.LevelIndex( sceneName ) ].levelTags = new string[0];
		
		GameStatusData.Inst.Save();
	}
}
