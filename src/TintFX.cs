/*
 * Tints the renderers under its object towards a colour by the mean of its sources, read each
 * frame (a source of -1 leaves them white, 1 gives the full colour).
 */
using UnityEngine;

public class TintFX : ReloadableMonoBehaviour
{
	public Color color = Color.white;
	[System.NonSerialized] public Signal.Getter[] sources;

	public static TintFX Make(GameObject go, Signal.Getter[] sources, NamedColor color)
	{
		var tint = go.AddComponent<TintFX>();
		tint.sources = sources;
		tint.color = color.color;
		return tint;
	}

	void Update()
	{
		float amount = 0;
		foreach (var source in sources)
			amount += source();
		amount = (amount / Mathf.Max(1, sources.Length) + 1) / 2;
		Color tint = Color.Lerp(Color.white, color, amount);
		foreach (var r in GetComponentsInChildren<Renderer>())
			r.material.color = tint;
	}
}
