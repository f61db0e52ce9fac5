/*
 * The interface's colours by name.
 */
using UnityEngine;

public static class NamedColors
{
	public static readonly Color blue = new Color(0f, 0f, 1f, 1f);
}
