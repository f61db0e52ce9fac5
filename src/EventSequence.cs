using System;
using System.Collections;
using UnityEngine;

public class EventSequence : DynamicDispatcher
{
    //? It's a powerful utility that can DoAction() on other dispatchers on cold time (while play ain't in the game)
    //? It can also pause and resume the game (unless you're on Expert mode, whereupon it's inert)
    //? It's useful for scripted tutorial walkthroughs, cutscenes, and epilogues.

    public TimeCategory timeType;
    
    [Serializable]
    public class EventData
    {
        public string eventName;
        public float duration;
    }
    
    public EventData[] sequence;
    
    public bool pauseGame;
    
    public bool unpauseBeforeLastStep;
    
    public bool restoreCamera;

    [HideInInspector]
    public bool isRunning;

    public event Callback willBegin;
    
    public event Callback didComplete;

    public void StartSequence(Dispatcher sender)
    {
        if (!isRunning)
        {
            StartCoroutine(RunSequence());
        }
    }

    // Each step sends its event as an output, then waits its duration in timeType's time, which goes
    // on while the game is paused only when it is real time.
    IEnumerator RunSequence()
    {
        isRunning = true;
        if (willBegin != null)
        {
            willBegin(this);
        }
        IDisposable pause = pauseGame ? PauseManager.Pause() : null;
        for (int i = 0; i < sequence.Length; ++i)
        {
            if (pause != null && unpauseBeforeLastStep && i == sequence.Length - 1)
            {
                pause.Dispose();
                pause = null;
            }
            SendOutput(sequence[i].eventName);
            float end = Now() + sequence[i].duration;
            while (Now() < end)
            {
                yield return null;
            }
        }
        if (pause != null)
        {
            pause.Dispose();
        }
        isRunning = false;
        if (didComplete != null)
        {
            didComplete(this);
        }
    }

    float Now()
    {
        return timeType == TimeCategory.Real ? Time.realtimeSinceStartup : Time.time;
    }
}
