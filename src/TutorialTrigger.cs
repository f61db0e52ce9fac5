/*
 * Holds only inspector data: text ids, a message box style flag, a TutorialType and a
 * TutorialCondition. It has no logic of its own, so other code must read these fields.
 */
using UnityEngine;


public class TutorialTrigger : Dispatcher {

	public string xperiaSpecificTextId;

	public string messageTextId;
	public string titleTextId;
	public bool alertStyleMessageBox;

	public enum TutorialType
	{
		None,
		FlashLeftAndRight,
		FlashJumpButton,
		FlashSwingButton,
		FlashPullButton,
		FlashBattery,
		FlashCordButton,
		FlashDropButton

	};
	
	public enum TutorialCondition
	{
		Always,
		FullBattery,
		NonFullBattery
	};

	public TutorialType type;
	public TutorialCondition condition;
	
}
