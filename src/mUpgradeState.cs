using System;

// An upgrade's level and research slot (slotState 1: research running since researchTime, kept in UTC).
public class mUpgradeState
{
	public int upgradelevel;
	public int slotState;
	public DateTime researchTime;

	public void SetResearchTime(DateTime time)
	{
		researchTime = time.ToUniversalTime();
	}

	public DateTime GetResearchTime()
	{
		return researchTime.ToLocalTime();
	}
}
