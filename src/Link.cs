/*
 * Groups static link methods that take no arguments and return nothing.
 */
using UnityEngine;

public class Link {
	public Link () {
	}

	public static void GoToGames () {
	}
	public static void GoToFAQ () {
	}
	public static void GoToTwitter () {
	}
	public static void GoToFacebook () {
	}
	public static void GoToCordy () {
	}
	public static void GoToSleepyJack () {
	}
	public static void GoToMarket () {
	}
}
