using UnityEngine;

public class TutorialOff : Dispatcher
{
	public void Trigger(Dispatcher sender)
	{
		Game.save.tutorial = false;
		SpecialLevelProgress.removeMeFromPlayeableLevels.RemoveAt(0);
	}
}
