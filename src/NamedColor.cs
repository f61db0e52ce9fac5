/*
 * A colour chosen by its name among NamedColors.
 */
using UnityEngine;

public struct NamedColor
{
	public Color color;

	public NamedColor(Color color)
	{
		this.color = color;
	}
}
