/*
 * Holds the track numbers for the achievement anims, a slot offset of 230, and prefab references
 * for achievement entries and icons.
 */
using UnityEngine;

public class AchievementList : ReloadableMonoBehaviour {
	private const int kAchievementTrackAppear = 0;
	private const int kAchievementTrackLoop = 1;
	private const int kAchievementTrackPress = 2;
	private const int kAchievementTrackRelease = 3;
	private const int kAchievementTrackVanish = 4;

	private const float kSlotOffset = 230;
	public Anim		achievementPrefab;
	public Anim		iconPrefab;

	public AchievementList() {
	}
}
