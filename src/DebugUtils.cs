/*
 * Static debug helpers whose calls are removed at compile time outside chosen builds. Each method
 * carries Conditional attributes, so a call site, together with the evaluation of its arguments,
 * is dropped unless one of the named symbols is defined where the caller is compiled. Asserts,
 * warnings attached to objects and line drawing depend on UNITY_EDITOR. World text depends on
 * DEVELOPMENT_BUILD or UNITY_EDITOR. Log, Warning and Error depend on DEVELOPMENT_BUILD, and the
 * Editor-prefixed logs on UNITY_EDITOR. The logging methods pass straight to UnityEngine.Debug at
 * the matching severity.
 */
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// The attributes remove the call, not just the body, so an argument such as "x=" + x costs nothing
/// when the symbol is absent. Where a method has two Conditional attributes, the call is kept if
/// either symbol is defined. Log, Warning and Error survive only with DEVELOPMENT_BUILD. For output
/// under UNITY_EDITOR alone, EditorLog, EditorWarning and EditorError are the calls that remain.
/// </summary>
public static class DebugUtils
{
	 // ------------------------------------------------------------
    //
    // ---- ASSERT / FAIL:
    //
    // ------------------------------------------------------------
	
    /// <summary>
    /// Assert that the given condition is true.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
	public static void Assert( bool condition, string assertString="" ) { }
    /// <summary>
    /// Assert that we executed this condition.  Pulses an error if we did.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
	public static void AssertFail( string assertString="" ) {}

    /// <summary>
    ///  Attach A warning message note to the object (editor only)
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void AttachWarning( GameObject obj, string text = "" ) {}
    
    
    // ------------------------------------------------------------
    //
    // ---- DRAW LINES:
    //
    // ------------------------------------------------------------
    
    /// <summary>
    /// Draws a line between two points.  Both points are in view space.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void DrawLineViewSpace(Vector3 aView, Vector3 bView, Color color) {}

    /// <summary>
    /// Draws a line between two points.  Both points are in screen space.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void DrawLineScreenSpace(Vector3 aScreen, Vector3 bScreen, Color color) {}

    /// <summary>
    /// Draws a line between two points.  Both points are in the world.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void DrawLineWorldSpace(Vector3 a, Vector3 b, Color color) {}
    
    /// <summary>
    /// Add text that's over in the world.
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    [Conditional("UNITY_EDITOR")]
    public static void AddWorldText( string text, Vector3 pos, bool rightAligned ) {}

    /// <summary>
    /// Clear world text
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    [Conditional("UNITY_EDITOR")]
    public static void ClearWorldText() {  }

    /// <summary>
    /// Move the last piec eof world text
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    [Conditional("DEVELOPMENT_BUILD")]
    public static void MoveLastWorldText(Vector3 offset) {}

    // ------------------------------------------------------------
    //
    // ---- LOG: 
    //
    // ------------------------------------------------------------
	
    /// <summary>
    /// Log to the screen and to the log file
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    public static void Log(string msg) { UnityEngine.Debug.Log(msg); }
	
    /// <summary>
    /// Log as warning
    /// </summary>
    [Conditional("DEVELOPMENT_BUILD")]
    public static void Warning(string msg)	{ UnityEngine.Debug.LogWarning(msg); }
	
    /// <summary>
    /// Log as error
    /// </summary>	
    [Conditional("DEVELOPMENT_BUILD")]
    public static void Error(string msg) { UnityEngine.Debug.LogError(msg); }

    /// <summary>
    /// Log as error, for a setup the caller cannot go on with
    /// </summary>	
    [Conditional("DEVELOPMENT_BUILD")]
    public static void Fatal(string msg) { UnityEngine.Debug.LogError(msg); }

    /// <summary>
    /// Log, just in the editor
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void EditorLog(string msg) { UnityEngine.Debug.Log(msg); }

    /// <summary>
    /// Log as warning, just in the editor
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void EditorWarning(string msg) { UnityEngine.Debug.LogWarning(msg); }

    /// <summary>
    /// Log as error, just in the editor
    /// </summary>	
    [Conditional("UNITY_EDITOR")]
    public static void EditorError(string msg) { UnityEngine.Debug.LogError(msg); }

}
