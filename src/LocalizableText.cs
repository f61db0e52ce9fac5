/*
 * Base of components whose text comes in several languages; their rows are set from an imported
 * spreadsheet through SetDataFromGoogleDoc.
 */
using UnityEngine;

public class LocalizableText : ReloadableMonoBehaviour
{
	public virtual void SetDataFromGoogleDoc(object[] data)
	{
	}
}
