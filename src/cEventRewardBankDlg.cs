/*
 * A reward dialog that lets the player pick coins or gold bars and then grants a random amount of
 * that type. InitializeDlg must run first: it shows the dialog with only the selection UI visible.
 * A click on either choice records the type and calls GiveReward. GiveReward hides the selection,
 * reveals the matching amount and the OK button, and credits the player through cData. OkClicked
 * hides the dialog and tells the dialog manager it is closed.
 */
using UnityEngine;

public class cEventRewardBankDlg : MonoBehaviour {

    public GameObject okBtn;
    public GameObject rewardSelectUI;
    public GameObject rewardTitle;
    public GameObject coinReward25;
    public GameObject coinReward50;
    public GameObject goldBarReward10;
    public GameObject goldBarReward20;

    /// <summary>
    /// None is the state before any choice is made. Only Coins is tested by name in GiveReward.
    /// </summary>
    private enum SelectedRewardType : int 
    {
        None,
        Coins,
        GoldBars
    }

    private SelectedRewardType rewardType;

	/// <summary>
	/// Every reward graphic and the OK button start hidden. This way only the graphic that
	/// GiveReward turns on shows the amount that was actually granted.
	/// </summary>
	public void InitializeDlg () 
    {
        rewardType = SelectedRewardType.None;
        gameObject.SetActive(true);
        rewardSelectUI.SetActive(true);
        rewardTitle.SetActive(false);
        coinReward25.SetActive(false);
        coinReward50.SetActive(false);
        goldBarReward10.SetActive(false);
        goldBarReward20.SetActive(false);
        okBtn.SetActive(false);

    }

    void CoinsClicked()
    {
        rewardType = SelectedRewardType.Coins;
        GiveReward();
    }

    void GoldBarsClicked()
    {
        rewardType = SelectedRewardType.GoldBars;
        GiveReward();
    }

    void GiveReward()
    {
        rewardSelectUI.SetActive(false);
        rewardTitle.SetActive(true);
        okBtn.SetActive(true);

        // The integer overload of Random.Range excludes its upper bound, so each value has an even
        // chance.
        int randValue = Random.Range(1, 3); //either 1, 2 	 

        // Any type other than Coins, including None, takes the gold-bar branch.
        if (rewardType == SelectedRewardType.Coins)
        {
            switch (randValue)
            {
                case 1:
                    coinReward25.SetActive(true);
                    cData.AddCoins(25);
                    // The HUD reads the new total back from cMasterPrefs, so the text matches the
                    // stored value. The gold-bar branch does not refresh any HUD text here.
                    cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
                    break;

                case 2:
                    coinReward50.SetActive(true);
                    cData.AddCoins(50);
                    cHud.SetCoinText(cMasterPrefs.Instance.Coins.ToString());
                    break;
            }
        }
        else
        {
            switch (randValue)
            {
                case 1:
                    goldBarReward10.SetActive(true);
                    cData.AddGoldbars(10);
                    break;

                case 2:
                    goldBarReward20.SetActive(true);
                    cData.AddGoldbars(20);
                    break;
            }
        }
    }

    void OkClicked()
    {
        this.gameObject.SetActive(false);
        cHudDialogs.CloseDialog();
    }
}
