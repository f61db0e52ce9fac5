/*
 * Holds one integer setting, maxLines, which has no default value.
 */
using UnityEngine;


public class LogToScreen : ReloadableMonoBehaviour
{
	public int maxLines;
}
