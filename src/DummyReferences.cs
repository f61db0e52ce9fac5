/*
 * Holds an array of Object references set in the inspector.
 */
using UnityEngine;

public class DummyReferences : MonoBehaviour 
{
    public Object[] references;	
}
