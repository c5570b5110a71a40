using UnityEngine;

// Scene references of the slot machine (on "UISlotReferences"); cSlot runs its spins on it.
public class pUISlotReferences : MonoBehaviour
{
	public UISprite[] reels = new UISprite[3];
	public UISprite handle;
	public UILabel lblBet;
	public UILabel lblBetBucks;
	public UILabel lblGoldBars;
	public UILabel lblBucks;
	public GameObject comingSoon;
	public GameObject payTableDlg;
	public UILabel lblPayTable;
	public GameObject diamondDlg;
	public GameObject moreGoldBarsDlg;
	public GameObject morePartyBucksDlg;
}
