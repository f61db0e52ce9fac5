// Stand-in for the NGUI user-interface library: only NGUITools.GetActive, which the game calls.
using UnityEngine;

public static class NGUITools
{
    // Whether the object is active in the hierarchy; false for a missing object.
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
}
