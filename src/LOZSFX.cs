using UnityEngine;

// The enemies' sound effects, played by number.
public class LOZSFX
{
	public static readonly LOZSFX instance = new LOZSFX();

	public void playSkullboySFX(int id, Vector3 position, bool loop = false, float volume = 1f)
	{
		SFX.Play("skullboy" + id);
	}
}
