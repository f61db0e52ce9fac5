// Whether the player cannot be hurt at the moment.
public static class SkylanderInvincible
{
    public static bool Invincible;
}
