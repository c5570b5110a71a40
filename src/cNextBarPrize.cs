// The prize the prize bar drops next on the table played: drawn from the pools once, then kept until it drops.
public static class cNextBarPrize
{
	public static mNextPrize GetNextPrize()
	{
		int tableId = cMasterPrefs.Instance.TableId;
		mNextPrize next = cMasterPrefs.Instance.GetNextPrize(tableId);
		if (next == null)
		{
			mPoolPrize prize = cPool.GetPrizeFromAllThreePools();
			next = new mNextPrize();
			next.prizeId = prize.id;
			next.prizeColor = prize.color;
			cMasterPrefs.Instance.SetNextPrize(tableId, next);
		}
		return next;
	}
}
