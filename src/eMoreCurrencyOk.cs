/*
 * Handles a click that sends the player to the shop. Nothing happens while the current scene's
 * slot or wheel is spinning. Otherwise it points the shop camera at the tab chosen by navigateTo.
 * It then opens the shop with the current scene as both sender and the screen to return to on
 * close.
 */
using UnityEngine;

public class eMoreCurrencyOk : MonoBehaviour
{
    public eMoreCurrencyOk.CurrentScene currentScene;
    public eMoreCurrencyOk.NavigateTo navigateTo;

    public eMoreCurrencyOk()
    {
    }

    private void OnClick()
    {
        // Only the spin of currentScene blocks the click: a Slot button ignores cWheel.spinOn and
        // a Wheel button ignores cSlot.isSpinning.
        if ((this.currentScene != eMoreCurrencyOk.CurrentScene.Slot || !cSlot.isSpinning) && (this.currentScene != eMoreCurrencyOk.CurrentScene.Wheel || !cWheel.spinOn))
        {
            if (this.navigateTo == eMoreCurrencyOk.NavigateTo.CoinsTab)
            {
                cShop.SetCameraSnap(ShopCameraSnapTabs.snapCoins);
            }
            else
            {
                if (this.navigateTo == eMoreCurrencyOk.NavigateTo.BucksTab)
                {
                    cShop.SetCameraSnap(ShopCameraSnapTabs.snapBucks);
                }
                else
                {
                    if (this.navigateTo == eMoreCurrencyOk.NavigateTo.GoldbarsTab)
                    {
                        cShop.SetCameraSnap(ShopCameraSnapTabs.snapGoldBar);
                    }
                    else
                    {
                        if (this.navigateTo == eMoreCurrencyOk.NavigateTo.PotionsTab)
                        {
                            cShop.SetCameraSnap(ShopCameraSnapTabs.snapPotion);
                        }
                        else
                        {
                            if (this.navigateTo == eMoreCurrencyOk.NavigateTo.TokensTab)
                            {
                                // TokensTab maps to the spin snap, not to a token-named one.
                                cShop.SetCameraSnap(ShopCameraSnapTabs.snapSpin);
                            }
                        }
                    }
                }
            }
            if (this.currentScene == eMoreCurrencyOk.CurrentScene.Wheel)
            {
                cUI.redirectOnCloseUI = cUI.UI.grandWheel;
                cUI.sender = cUI.UI.grandWheel;
                cUI.SetUI(cUI.UI.shop);
            }
            else
            {
                // Every scene other than Wheel, which here can only be Slot, returns to the slot
                // machine.
                cUI.redirectOnCloseUI = cUI.UI.slotMachine;
                cUI.sender = cUI.UI.slotMachine;
                cUI.SetUI(cUI.UI.shop);
            }
        }
    }

    /// <summary>
    /// Chooses which spin flag can block the click and which screen the shop returns to.
    /// </summary>
    public enum CurrentScene
    {
        Wheel,
        Slot
    }

    public enum NavigateTo
    {
        CoinsTab,
        BucksTab,
        GoldbarsTab,
        PotionsTab,
        TokensTab
    }
}
