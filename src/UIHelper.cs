using UnityEngine;

/// <summary>
/// A class with no members besides a public parameterless constructor.
/// </summary>
public class UIHelper {
    public UIHelper() {
    }
}
