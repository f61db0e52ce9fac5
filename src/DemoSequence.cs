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
	}

	Callback loopCallback;
}
