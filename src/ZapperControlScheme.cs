// How the zapper fires: on a tap, or aimed at where the player points.
public enum ZapperControlScheme
{
	Tapped,
	Aimed
}
