// Stand-in for the FMOD audio plug-in: the state of the movie player the game reads. No movie plays.
namespace FMODUnity
{
	public enum EventState { PLAYING, STOPPED }
}

namespace FMODAndroidTest
{
	public class MovieController
	{
		public static MovieController inst;

		public FMODUnity.EventState state = FMODUnity.EventState.STOPPED;
	}
}
