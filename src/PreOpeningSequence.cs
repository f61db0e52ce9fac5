using UnityEngine;

public class PreOpeningSequence : ReloadableMonoBehaviour
{
	const int kTitleTrackLoading = 6;

    public Anim titleScreenPrefab;
	public static Anim titleAnim; // static because title and opening happen at the same time

	void Awake()
	{
		// in case we don't do the title sequence
		if (UIOptionsData.startFullscreen)
			Screen.fullScreen = true;
	}
}
