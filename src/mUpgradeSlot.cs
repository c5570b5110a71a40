/*
 * A research slot's start time and state, defaulting to DateTime.MinValue and 0.
 */
using System;

public struct mUpgradeSlot
{
	public DateTime researchStartTime;
	public int slotState;
}
