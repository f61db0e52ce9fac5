/*
 * Declares DebugWaitForResourceMonitor as a MonoBehaviour with no members of its own.
 */
using UnityEngine;

public class DebugWaitForResourceMonitor : MonoBehaviour 
{
        
}
