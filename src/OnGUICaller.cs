/*
 * Runs registered OnGUI callbacks from one shared host object, skipping any callback whose caller
 * is destroyed or disabled.
 */
using UnityEngine;
using System.Collections.Generic;


public class OnGUICaller : MonoBehaviour
{
    
	// ---------------------------------
	
	class CallEntry
	{
		public Delegates.Action onGUI;
		public Behaviour caller;
	};
	
	private List<CallEntry> calls;
	
	// ---------------------------------
	
	public static void Register( Behaviour caller, Delegates.Action onGUIAction )
	{
		UnityEngine.Assertions.Assert.IsNotNull( caller );
		UnityEngine.Assertions.Assert.IsNotNull( onGUIAction );
	
		CallEntry entry = new CallEntry();
		
		entry.onGUI = onGUIAction;
		entry.caller = caller;
		
		// Finds the single host or creates one. AddComponent runs Awake at once on a newly made
		// active object, so calls already exists before the Add below.
		OnGUICaller host = FindObjectOfType<OnGUICaller>();
		if( host == null )
		{
			GameObject go = new GameObject("OnGUICaller");
			host = go.AddComponent<OnGUICaller>();
			DontDestroyOnLoad( go );
		}
		host.calls.Add( entry );
	}
	
	void Awake() { calls = new List<CallEntry>(); }
	
	// ---------------------------------
	// ---------------------------------
	
	
	// ---------------------------------
	void OnGUI()
	{
		foreach( CallEntry entry in calls )
		{
			// Entries are never taken out of the list here; a destroyed or disabled caller is
			// simply passed over.
			if( entry.caller != null && entry.caller.enabled)
			{
				entry.onGUI();
			}
		}		
	}
}
