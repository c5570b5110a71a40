using UnityEngine;

// The coin cannon's flares on the table ("CannonFlare1".."CannonFlare3"): one lit per karma step reached.
public static class cTableCannon
{
	public static void UpdateFlares(int fill)
	{
		for (int i = 1; i <= 3; i++)
			NGUITools.SetActive(GameObject.Find("CannonFlare" + i), i <= fill);
	}

	public static void DisableAllFlares()
	{
		UpdateFlares(0);
	}
}
