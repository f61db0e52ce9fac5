/*
 * A gem of particles on a level node of the world map; what its scratch stream catches goes on to
 * the trigger it dispatches to (the node's indicator).
 */
public class PlanarParticleGem : ReloadableMonoBehaviour
{
	[System.Serializable]
	public class ScratchStream
	{
		public PlayerTrigger dispatchParent;
	}

	public ScratchStream scratchStream = new ScratchStream();
}
