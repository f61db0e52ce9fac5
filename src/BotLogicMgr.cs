/*
 * Checks each bot's shared instance in turn and reports the first one attached to the player, so
 * the order Volt, SmashBot, MagnetBot, CopterBot decides which wins if several report attached.
 */
using UnityEngine;

// Which bot the player wears, as the bot rings show it.
public static class BotLogicMgr
{
	public enum BotRingState { None, VoltAttached, SmashAttached, MagnetAttached, CopterAttached }

	public static BotRingState GetSelectedBotRingState ()
	{
		// A bot with no instance (null Inst) counts as not attached; None comes back only when all
		// four checks fail.
		if (Volt.Inst != null && Volt.Inst.isAttachedToCordy)
			return BotRingState.VoltAttached;
		if (SmashBot.Inst != null && SmashBot.Inst.isAttachedToCordy)
			return BotRingState.SmashAttached;
		if (MagnetBot.Inst != null && MagnetBot.Inst.isAttachedToCordy)
			return BotRingState.MagnetAttached;
		if (CopterBot.Inst != null && CopterBot.Inst.isAttachedToCordy)
			return BotRingState.CopterAttached;
		return BotRingState.None;
	}
}
