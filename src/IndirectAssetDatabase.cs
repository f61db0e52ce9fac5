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

	// The asset registered under the name; null when none is.
	public Object this[string name]
	{
		get
		{
			Object value;
			return dict.TryGetValue(name, out value) ? value : null;
		}
	}

	// Registers the asset under its name and gives the reference that name as its key.
	public IndirectReference this[Object asset]
	{
		set
		{
			value.key = asset.name;
			dict[asset.name] = asset;
		}
	}
	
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
