using UnityEngine;

// The blast-out effects on the table ("BlastOuts"): switched off when the HUD opens.
public static class cBlastOuts
{
	public static void ResetAll()
	{
		NGUITools.SetActive(GameObject.Find("BlastOuts"), false);
	}
}
