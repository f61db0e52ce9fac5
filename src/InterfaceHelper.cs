/*
 * Lazily yields components that implement a given interface, taken from one object, from its
 * hierarchy, or from a list of objects. The recursive variants walk depth first, self before
 * children, and take only components that are enabled and active. The static variant also skips
 * direct children whose PoolObject is not static.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InterfaceHelper 
{
	// -------------------------------
	public static IEnumerable<InterfaceType> GetInterfaceRecursivelyAndSelf<InterfaceType>(GameObject go)
		where InterfaceType:class
	{
		if( go == null )
			yield break;	
		
		MonoBehaviour[] tops = go.GetComponents<MonoBehaviour>();
		int len = tops.Length;
		
		for(int j=0;j<len;j++)
		{
			// Null entries, such as missing scripts, are skipped. isActiveAndEnabled is false on
			// an inactive object, so nothing on it is yielded.
			if( tops[j] != null && tops[j].enabled && tops[j].isActiveAndEnabled && tops[j] is InterfaceType )
				yield return tops[j] as InterfaceType;
		}
		
		
		// lets _not_ have hidden children, and disabled children get respected.
		if( go.activeInHierarchy == false ) yield break;
		
		foreach( Transform child in go.transform )
		{
			foreach( InterfaceType found in GetInterfaceRecursivelyAndSelf<InterfaceType>( child.gameObject ) )
				yield return found;
		}
	}
	
	// -------------------------------
	public static IEnumerable<InterfaceType> GetInterfaceRecursivelyAndSelfStatic<InterfaceType>(GameObject go)
		where InterfaceType:class
	{
		if( go == null )
			yield break;	
		
		MonoBehaviour[] tops = go.GetComponents<MonoBehaviour>();
		int len = tops.Length;
		
		for(int j=0;j<len;j++)
		{
			if( tops[j] != null && tops[j].enabled && tops[j].isActiveAndEnabled && tops[j] is InterfaceType )
				yield return tops[j] as InterfaceType;
		}
		
		
		if( go.transform == null )
		{
			DebugUtils.Log(go.name);
		}
		
		DebugUtils.Assert( go.transform != null );
		
		foreach( Transform child in go.transform )
		{
			// The pool filter applies only to direct children; deeper levels go through the
			// non-static walk, which does not check PoolObject.
			PoolObject pool = child.GetComponent<PoolObject>();
			if( pool != null )
			{
				// Only grab static pool objects
				if(pool.isStatic == false)
					continue;
			}
		
			foreach( InterfaceType found in GetInterfaceRecursivelyAndSelf<InterfaceType>( child.gameObject ) )
				yield return found;
		}
	}
	
	// -------------------------------
	public static IEnumerable<InterfaceType> GetInterfacesOnObjects<InterfaceType>( Object[] objs)
		where InterfaceType:class
	{
		if( objs == null ) yield break;
	
		foreach( Object o in objs )
		{
			foreach( InterfaceType ifs in GetInterfacesOnObject<InterfaceType>(o) )
				yield return ifs;
		}
	}
	
	// -------------------------------
	public static IEnumerable<InterfaceType> GetInterfacesOnObject<InterfaceType>( Object obj)
		where InterfaceType:class
	{
		// Each obj must be a MonoBehaviour, or the cast throws. Unlike the recursive walks, this
		// includes disabled components.
		foreach( MonoBehaviour mono in ((MonoBehaviour)obj).GetComponents<MonoBehaviour>() )
		{
			if( mono is InterfaceType )
				yield return mono as InterfaceType;
		}
	}
}
