using System.Collections.Generic;

// The music channel: its volume and the named parameters of the music player.
public static class SoundMgr
{
	public class Player
	{
		public Dictionary<string, float> parameters = new Dictionary<string, float>();

		public void Param(string name, float value)
		{
			parameters[name] = value;
		}
	}

	public class Channel
	{
		public float volume = 1f;
		public Player player = new Player();

		public void SetVolume(float value)
		{
			volume = value;
		}
	}

	public static Channel music = new Channel();
}
