/*
 * Session rules: an app left in the background longer than the timeout (seconds) starts a new
 * session when it comes back.
 */
public static class Sessions
{
	public const long SESSION_TIMEOUT_TIME = 30;
}
