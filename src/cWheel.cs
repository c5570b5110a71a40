/*
 * Holds the wheel's spin flag and hides its prize and diamond dialogs, each looked up by name when
 * called.
 */
using UnityEngine;

// The grand wheel's state and dialogs.
public static class cWheel
{
	public static bool spinOn = false;

	public static void PrizeDialogClosed()
	{
		NGUITools.SetActive(GameObject.Find("WheelPrizeDialog"), false);
	}

	public static void HideDiamondDialog()
	{
		NGUITools.SetActive(GameObject.Find("WheelDiamondDialog"), false);
	}
}
