/*
 * Closes the slot and opens the shop at the gold bar tab for type 0 or the bucks tab for type 1,
 * naming the slot machine as sender and redirect.
 */
using UnityEngine;

public class eMoreGoldBarsOk : MonoBehaviour
{
    public int type = 0; // 0-for gold bar and 1-for party bucks

    void OnClick()
    {
        // Clicks during a spin do nothing, and so do type values other than 0 and 1.
        if (!cSlot.isSpinning)
        {
            if (type == 0)
            {
                cSlot.OnClose();
                cShop.SetCameraSnap(ShopCameraSnapTabs.snapGoldBar);
                cUI.redirectOnCloseUI = cUI.UI.slotMachine;
                cUI.sender = cUI.UI.slotMachine;
                cUI.SetUI(cUI.UI.shop);
            }
            else if (type == 1)
            {
                cSlot.OnClose();
                cShop.SetCameraSnap(ShopCameraSnapTabs.snapBucks);
                cUI.redirectOnCloseUI = cUI.UI.slotMachine;
                cUI.sender = cUI.UI.slotMachine;
                cUI.SetUI(cUI.UI.shop);
            }
        }
    }
}
