/*
 * Relays Unity's level-loaded message: calls DispatchAction, then raises onLevelWasLoaded if
 * anyone subscribed.
 */
using UnityEngine;

public class OnLevelWasLoadedHelper : Dispatcher {
    public event Delegates.Action onLevelWasLoaded;

    void OnLevelWasLoaded(int level) {
        DispatchAction();
        if (onLevelWasLoaded != null) onLevelWasLoaded();
    }
}
