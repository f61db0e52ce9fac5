/*
 * Keeps one listener list per GameEventType, indexed by the enum's integer value; TriggerEvent
 * calls each listener registered for that type in order, passing the trigger's data and the data
 * string stored with that listener. Inst is set in Awake and cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEventMgr : ReloadableMonoBehaviour 
{
    public static GameEventMgr Inst = null;

    private class CallbackInfo
    {
        public GameEventCallback callback;
        public string data;
    };

    public void ListenForEvent(GameEventType type, GameEventCallback callback, string data = null)
    {
        CallbackInfo info = new CallbackInfo();
        info.callback = callback;
        info.data = data;
        // Duplicates are kept, so the same callback added twice fires twice per trigger.
        mCallbackInfos[(int)type].Add(info);
    }

    public void Unlisten(GameEventType type, GameEventCallback callback)
    {
        List<CallbackInfo> callbackInfos = mCallbackInfos[(int)type];
        for (int i = 0; i < callbackInfos.Count; ++i)
        {
            if (callbackInfos[i].callback == callback)
            {
                callbackInfos.RemoveAt(i);
                // Stepping back keeps RemoveAt's shift from skipping the next entry, so every
                // registration of the callback is removed.
                --i;
            }
        }
    }

    public void TriggerEvent(GameEventType type, string data = null)
    {
        foreach (CallbackInfo info in mCallbackInfos[(int)type])
        {
            info.callback(type, data, info.data);
        }
    }

    private List<GameEventMgr.CallbackInfo>[] mCallbackInfos;

    private void Awake()
    {
        Inst = this;
        mCallbackInfos = new List<CallbackInfo>[System.Enum.GetValues(typeof(GameEventType)).Length];
        for (int i = 0; i < mCallbackInfos.Length; ++i)
        {
            mCallbackInfos[i] = new List<CallbackInfo>();
        }
    }

    private void OnDestroy()
    {
        Inst = null;
    }
}
