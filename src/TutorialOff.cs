/*
 * Switches the saved tutorial flag off and removes the first playable level.
 */
using UnityEngine;

public class TutorialOff : Dispatcher
{
	public void Trigger(Dispatcher sender)
	{
		Game.save.tutorialOn = false;
		SpecialLevelProgress.removeMeFromPlayeableLevels.RemoveAt(0);
	}
}
