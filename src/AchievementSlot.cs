/*
 * Holds inspector references for one achievement entry's texts, icons and panel.
 */
using UnityEngine;

public class AchievementSlot : ReloadableMonoBehaviour {
	public TextField   title;
	public TextField   description;
	public Sprite[]	icons;
	public Follower	follower;
	public Sprite		panel;
}
