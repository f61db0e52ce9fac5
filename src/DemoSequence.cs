using UnityEngine;

public class DemoSequence : Dispatcher
{
	public DemoRecorder[] demos;
	public bool loop;

	int demoIndex;

	public event Callback onLooped;

	// Use this for initialization
	void Start()
	{
		loopCallback = delegate { PlayNext(); };
		Game.Inst.at_LevelEnds += OnDemoEnded;
		demoIndex = -1;
		PlayNext();
	}

	Callback loopCallback;

	// A demo ends by ending the level: the next one plays, after the last the first again if looping.
	void OnDemoEnded(Game game)
	{
		loopCallback(this);
	}

	void PlayNext()
	{
		if (++demoIndex >= demos.Length)
		{
			if (!loop)
				return;
			demoIndex = 0;
			if (onLooped != null)
				onLooped(this);
		}
		demos[demoIndex].StartPlaying(this);
	}

	void OnDestroy()
	{
		if (Game.Inst != null)
			Game.Inst.at_LevelEnds -= OnDemoEnded;
	}
}
