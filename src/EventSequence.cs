using System;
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

    public void StartSequence(Dispatcher sender){}
}
