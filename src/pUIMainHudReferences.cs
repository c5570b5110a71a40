/*
 * Holds the main HUD's editor-set references, grouped by area; it runs no logic, so an unassigned
 * field stays null for any code that reads it.
 */
using UnityEngine;

// Scene references of the main HUD (on "UIMainHudReferences").
public class pUIMainHudReferences : MonoBehaviour
{
	// switched off each time the HUD opens
	public GameObject[] defaultDeactivationList = new GameObject[0];

	public UILabel coinText;
	public UILabel regenText;
	public UILabel levelText;
	public UILabel score;
	/// <summary>
	/// UISprite.fillAmount starts at 1, so the XP bar reads full until code sets it.
	/// </summary>
	public UISprite xpFill;
	public GameObject plateGlow;
	public GameObject counter_Glow;
	public GameObject plusOne;
	public GameObject plusOneMax;
	/// <summary>
	/// Five separate limiter fields rather than an array, so code that picks one by number has to
	/// name each.
	/// </summary>
	public GameObject limiter1;
	public GameObject limiter2;
	public GameObject limiter3;
	public GameObject limiter4;
	public GameObject limiter5;

	// karma
	public GameObject karmaBtn;
	public GameObject karmaBg;
	public GameObject karmaNeon;
	public GameObject disabled_state;
	/// <summary>
	/// The four karma fill objects are numbered from 0 to 3.
	/// </summary>
	public GameObject karmaFill0Obj;
	public GameObject karmaFill1Obj;
	public GameObject karmaFill2Obj;
	public GameObject karmaFill3Obj;
	public UISprite type_img;
	public UILabel typeName;
	public eKarmaBlink karmaBlink;
	public GameObject karmaPotionBtn;
	public GameObject karmaPotionBtnCount;
	public GameObject karmaPotionBtnCountParent;
	public GameObject karmaPotionBtnFreeTries;
	public UILabel karmaPotionCount;

	// prize bar
	public UISprite prizeDropperFill;
	public GameObject prizeBarGlow;
	public GameObject giftBox;
	public GameObject nextPrize2D;

	// buttons and offers
	public GameObject freeCupidBtn;
	public GameObject freeCoinsBtn;
	public GameObject specialOfferBtn;
	public UISprite specialOfferBtnSprite;
	/// <summary>
	/// Two distinct references of the same eSaleOffer type; only the field names tell them apart.
	/// </summary>
	public eSaleOffer bumberSaleOffer;
	public eSaleOffer specialSaleOffer;
	public GameObject starterPackBtn;
	/// <summary>
	/// Separate from pUIHudDialogReferences.starterPackTimer: setting text on one label leaves the
	/// other unchanged.
	/// </summary>
	public UILabel starterPackTimer;
	public GameObject questCounterParent;
	public UILabel questCounterLabel;
	public GameObject SpinTokenCounter;
	public GameObject flyingBox;
	public GameObject flyingBoxImage;
	public GameObject rateUsFairy;
	public GameObject devBtnEditor;
	public GameObject devBtnSpawner;

	// tutorial and warnings
	public GameObject tutorialArrow;
	public GameObject tutorialArrowMenu;
	public GameObject tutorialArrowKarma;
	public GameObject KarmaUsageTutorialArrow;
	public GameObject questTutorialArrow;
	public GameObject tapHere;
	public GameObject ZombieWarning;
	public GameObject HammerSound;
}
