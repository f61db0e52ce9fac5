/*
 * The intact object a Breakable breaks: the BreakablePieces under it. Initialize readies each
 * piece, Break lets them go into the world and hands them out, and Rewind takes them back under
 * the whole.
 */
using UnityEngine;

public class Whole : ReloadableMonoBehaviour
{
	BreakablePiece[] mPieces;

	public void Initialize()
	{
		mPieces = GetComponentsInChildren<BreakablePiece>(true);
		foreach (BreakablePiece piece in mPieces)
		{
			piece.Initialize();
		}
	}

	public BreakablePiece[] Break(Vector3 position, float power, float radius)
	{
		foreach (BreakablePiece piece in mPieces)
		{
			piece.transform.parent = Core.WorldTransform;
		}
		return mPieces;
	}

	public void Rewind()
	{
		foreach (BreakablePiece piece in mPieces)
		{
			piece.transform.parent = transform;
		}
	}
}
