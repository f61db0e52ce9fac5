/*
 * On Awake, publishes the static instance and builds a name-keyed lookup of the assigned objects;
 * two objects sharing a name make ToDictionary throw.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class IndirectAssetDatabase : MonoBehaviour
{
	public Object[] values;
	private Dictionary<string, Object> dict;
	
	public static IndirectAssetDatabase Inst;
	
	public void Awake()
    {
		Inst = this;
		dict = values.ToDictionary((value) => value.name);
	}
	
	private void OnDestroy()
	{
		Inst = null;
	}
}
