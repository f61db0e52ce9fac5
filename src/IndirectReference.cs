/*
 * Holds a string key; Set registers this reference in IndirectAssetDatabase under the given
 * object.
 */
using UnityEngine;

[System.Serializable]
public class IndirectReference {
	public string key = "";
	public void Set(Object obj, bool storeInDatabase = true)
	{
		IndirectAssetDatabase.Inst[obj] = this;
	}
}
