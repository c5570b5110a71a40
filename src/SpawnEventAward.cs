/*
 * Click sets the event reward button flag and refreshes the HUD's bottom-right buttons.
 */
using UnityEngine;

public class SpawnEventAward : MonoBehaviour 
{
	void OnClick()
	{
		cMasterPrefs.Instance.ShouldShowEventRewardBtn = true;
		cHud.UpdateBottomRightBtns();
	}
}
