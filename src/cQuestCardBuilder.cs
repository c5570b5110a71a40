/*
 * Fills a quest card dialog from the entry in gEconomy.questCardsList for one quest and compares
 * it with the player's progress in cMasterPrefs.Instance.CurrentQuestCard. SetQuestCard sets the
 * header, hides unused cells and fills the reward or power-up text. It then picks a size tier from
 * the cell count, which resizes the background and moves the lock and reward groups, and finally
 * sets the lock overlay and tutorial arrow. AnimateReward runs later: it shrinks the reward group
 * over one second, and WaitAndRemove then hides it and calls WaitAndAdd. WaitAndAdd refills the
 * group from the current quest card and bounces it back in.
 */
using System.Collections;


using UnityEngine;

public class cQuestCardBuilder : MonoBehaviour
{
	/// <summary>
	/// These three arrays are read together by tier index 0–3. A higher tier means a taller
	/// background and lock and reward groups placed lower.
	/// </summary>
	private int[] HEIGHTOFDIALOG = new int[]{421,600,730,860};
	private float[] POSITIONYOFLOCKGROUP = new float[]{350,260,170,80};
	private float[] POSITIONYOFREWARDGROUP = new float[]{193,20,-110,-265};
	private const string kSpinToken = "spin_token";
	private const string kCoinIcon = "img_icon_coin";
	private const string kPotion = "Potion";
	public const string kDiamondUnlockedText = "Collect diamonds to proceed in the quests." ;

	/// <summary>
	/// Width of one grid cell in local units. SetXQuestCells uses it to centre rows that hold fewer
	/// than three cells.
	/// </summary>
	private const float kXCelLength = 153f;
	public UIGrid QuestCardGrid;
	public pQuestCardReferences questCellRefs;
	public UISprite questCardBg;
	public UISprite LockAlphaBg;
	public GameObject questCardDialog;
	public GameObject LockGroup;
	public GameObject RewardGroup;
	public UILabel headerLbl;
	public UILabel rewardLbl;
	public UISprite rewardImage;
	public UILabel powerpLbl;
    public GameObject tutorialArrow;

	/// <summary>
	/// currentQuest indexes questCardsList directly, and SetHeader and LockQuests also use it as a
	/// quest number to compare with CurrentQuestCard.
	/// </summary>
	public void SetQuestCard(int currentQuest)
	{
		mQuestCard questCard = gEconomy.questCardsList[currentQuest];
		SetHeader(currentQuest);
		SetCells(questCard.questCells);
		SetRewardDetail(questCard);
		// Tiers: up to 3 cells is tier 0, up to 6 is tier 1, up to 9 is tier 2 and up to 12 is
		// tier 3. Only tier 0 gets horizontal centering. More than 12 cells logs an error and
		// leaves the layout as it was.
		if(questCard.questCells <= 3)
		{
			SetQuestCardPostions(0);
			SetXQuestCells(questCard.questCells);
		}
		else if(questCard.questCells <= 6)
		{
			SetQuestCardPostions(1);
		}
		else if(questCard.questCells <= 9)
		{
			SetQuestCardPostions(2);
		}
		else if(questCard.questCells <= 12)
		{
			SetQuestCardPostions(3);	
		}
		else
		{
			Debug.LogError("Invalid Count of Cells :: "+questCard.questCells);	
		}
		
		LockQuests(currentQuest);	
		// The arrow shows only while the player is on quest card 3 and at least one cell of the
		// current quest is ready to unlock. In every other case it is hidden.
		if (cMasterPrefs.Instance.CurrentQuestCard == 3)	
		{
			if (cQuestData.GetReadyToUnlockQuestCellsOfCurrentQuest() >= 1)
			{
				NGUITools.SetActive(tutorialArrow, true);
			}
			else
			{
				NGUITools.SetActive(tutorialArrow, false);
			}
		}
		else
		{
			NGUITools.SetActive(tutorialArrow, false);
		}
	}
	
	
	/// <summary>
	/// Adds an offset to the grid's current x position. One cell shifts it by 153 and two cells by
	/// 76.5, which moves the shorter row toward the centre. Three cells get no shift.
	/// </summary>
	void SetXQuestCells(int questCells)
	{
		if(questCells == 1)
		{
			QuestCardGrid.transform.localPosition = new Vector3(QuestCardGrid.transform.localPosition.x+kXCelLength,QuestCardGrid.transform.localPosition.y,QuestCardGrid.transform.localPosition.z);;
		}
		else if(questCells == 2)
		{
			QuestCardGrid.transform.localPosition = new Vector3(QuestCardGrid.transform.localPosition.x+(kXCelLength/2),QuestCardGrid.transform.localPosition.y,QuestCardGrid.transform.localPosition.z);;
		}
	}
	
	void SetQuestCardPostions(int index)
	{
		questCardBg.height = HEIGHTOFDIALOG[index];
		LockGroup.transform.localPosition = new Vector3(LockGroup.transform.localPosition.x,POSITIONYOFLOCKGROUP[index],LockGroup.transform.localPosition.z);
		RewardGroup.transform.localPosition = new Vector3(RewardGroup.transform.localPosition.x,POSITIONYOFREWARDGROUP[index],RewardGroup.transform.localPosition.z);
	}
	
	/// <summary>
	/// Disables cells from index `cells` up to 11. For example, 5 cells hides indices 5–11. This
	/// assumes cellsList holds at least 12 entries, and no cell is re-enabled here.
	/// </summary>
	void SetCells(int cells)
	{	
		for(int iterator = cells; iterator< 12; iterator++)
		{
			questCellRefs.cellsList[iterator].SetActive(false);
		}
	}

	/// <summary>
	/// Cards beyond the player's current card show the lock group and the dimming sprite. The
	/// current card and earlier cards hide both.
	/// </summary>
	void LockQuests(int CurrentQuest)
	{
		if(CurrentQuest > cMasterPrefs.Instance.CurrentQuestCard)
		{
			LockGroup.SetActive(true);
			LockAlphaBg.gameObject.SetActive(true);
		}
		else
		{
			LockGroup.SetActive(false);
			LockAlphaBg.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The order of the checks decides the result. Ids 1–3 show intro text only until the player
	/// has passed them. Multiples of 10 show a power-up description, and ids ending in 1 (other
	/// than 1) show the diamond text. Everything else shows the reward label and icon. Examples: id
	/// 20 gives power-up 2, id 21 gives the diamond text, and id 2 with CurrentQuestCard 5 falls
	/// through to the reward.
	/// </summary>
	void SetRewardDetail(mQuestCard questCard)
	{

        if (questCard.id == 1 && cMasterPrefs.Instance.CurrentQuestCard == 1)
        {
            rewardLbl.gameObject.SetActive(false);
            rewardImage.gameObject.SetActive(false);
            powerpLbl.gameObject.SetActive(true);
            powerpLbl.text = "Bank 100 coins to begin the Farm quests.";
        }
        else if (questCard.id == 2 && cMasterPrefs.Instance.CurrentQuestCard <= 2)
        {
            rewardLbl.gameObject.SetActive(false);
            rewardImage.gameObject.SetActive(false);
            powerpLbl.gameObject.SetActive(true);
            powerpLbl.text = "Let's go Party. Win once on Party Slots to proceed.";
        }
        else if (questCard.id == 3 && cMasterPrefs.Instance.CurrentQuestCard <= 3)
        {
            rewardLbl.gameObject.SetActive(false);
            rewardImage.gameObject.SetActive(false);
            powerpLbl.gameObject.SetActive(true);
            powerpLbl.text = "Collect one Red Farmer before it slips away.";
        }
		else if(questCard.id%10 == 0)
		{
			rewardLbl.gameObject.SetActive(false);
			rewardImage.gameObject.SetActive(false);
			powerpLbl.gameObject.SetActive(true);
			SetPowerUpDescription(questCard.id);
		}
        else if (questCard.id % 10 == 1 && questCard.id != 1)
        {
            rewardLbl.gameObject.SetActive(false);
            rewardImage.gameObject.SetActive(false);
            powerpLbl.gameObject.SetActive(true);
            powerpLbl.text = kDiamondUnlockedText;
        }
        else
        {
            rewardLbl.gameObject.SetActive(true);
            rewardImage.gameObject.SetActive(true);
            powerpLbl.gameObject.SetActive(false);
            SetReward(questCard);
        }
	}

    /// <summary>
    /// questId / 10 picks power-up 1–7, so quest 30 picks power-up 3, the fence text. Once
    /// CurrentQuestCard reaches the next card (31 in that example), the text switches to the
    /// congratulation line. Other power-up values leave the label text unchanged.
    /// </summary>
    void SetPowerUpDescription(int questId)
    {
		int powerUpId = questId/10;
        if(powerUpId == 1)
        {
            powerpLbl.text = "It will unleash eggs on your table to bank maximum coins.";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 11)
                powerpLbl.text = "CONGRATULATIONS! \n\t\tNow you can shoot eggs on your table to bank more coins";

        }
        else if(powerUpId == 2)
        {
            powerpLbl.text = "Mega Dozer makes your dozer reach out farther on your table. ";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 21)
                powerpLbl.text = "CONGRATULATIONS! \n\t\t\tNow you can make your dozer move to a farther distance.";

        }
        else if(powerUpId == 3)
        {
            powerpLbl.text = "It gets the Fences along the sides of your table shielding coins falling off from the sides. ";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 31)
                powerpLbl.text = "CONGRATULATIONS! \n\t\t\t\t\t\t\t\t\t\t\t\t\t\t\tNow you can bring a Fence along the sides of your table to save coins from falling off the sides.";

        }
        else if(powerUpId == 4)
        {
            powerpLbl.text = "It makes eggs fired on your table and coins rain on your table. ";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 41)
                powerpLbl.text = "CONGRATULATIONS! \n \t\t\t\t\t\t\t\t\t\t\t\t\t\t\tNow you can shoot Eggs on your table with a throw of coins.";

        }
        else if(powerUpId == 5)
        {
            powerpLbl.text = "Your Dozer can reach out farther with ability to activate a portal on the sides.";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 51)
                powerpLbl.text = "CONGRATULATIONS! \n\t\t\tNow you can make the dozer reach out farther on your table and activate a portal along the sides.";

        }
        else if(powerUpId == 6)
        {
            powerpLbl.text = "It summons a Fence along sides of the table and makes the table move faster.";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 61)
                powerpLbl.text = "CONGRATULATIONS!\n\t\t\tNow you can summon Fences along the sides of your table and make the dozer move quicker too.";

        }
        else if(powerUpId == 7)
        {
            powerpLbl.text = "It summons swirling tornado on your table.";
            if (cMasterPrefs.Instance.CurrentQuestCard >= 71)
                powerpLbl.text = "CONGRATULATIONS! Now you can summon a tornado on your farm table to bank more coins.";

        }
    }

    /// <summary>
    /// The label reads "Rewarded" once the card id is below CurrentQuestCard. Reward types other
    /// than Coins, Potion and Token keep the previous sprite.
    /// </summary>
    void SetReward(mQuestCard questCard)
	{
		rewardLbl.text = "   Reward:        "+questCard.rewardQuantity.ToString();
		if(questCard.id < cMasterPrefs.Instance.CurrentQuestCard)
		{
			rewardLbl.text = "Rewarded:        "+questCard.rewardQuantity.ToString();
		}
		rewardLbl.MakePixelPerfect();
		if(questCard.rewardType == QuestRewardTypes.Coins)
		{
			rewardImage.spriteName = kCoinIcon;
		}
		else if(questCard.rewardType == QuestRewardTypes.Potion)
		{
			rewardImage.spriteName = kPotion;  
		}
		else if(questCard.rewardType == QuestRewardTypes.Token)
		{
			rewardImage.spriteName = kSpinToken;  
		}
		rewardImage.MakePixelPerfect();
		
	}
	
	/// <summary>
	/// When (CurrentQuestCard − 1) % 10 is 0 or 1 and the card is above 3 (cards 11, 12, 21, 22 and
	/// so on), the reward group is not animated. On cards ending in 1 the label is refreshed. For
	/// card 11, 11 / 10 gives power-up 1, and because the card is at least 11 the congratulation
	/// text is shown.
	/// </summary>
	public void AnimateReward()
	{
        tutorialArrow.SetActive(false);
		if(((cMasterPrefs.Instance.CurrentQuestCard - 1)%10) < 2 && cMasterPrefs.Instance.CurrentQuestCard > 3)
		{	///do not remove the reward info
			if(((cMasterPrefs.Instance.CurrentQuestCard - 1)%10) == 0 )	
			{
				SetPowerUpDescription(cMasterPrefs.Instance.CurrentQuestCard);
			}			
		}
		else
		{	///remove the reward info and then add
			// RewardGroup must carry a TweenScale. The one-second linear shrink matches the
			// one-second wait in WaitAndRemove.
			TweenScale twScale = RewardGroup.GetComponent<TweenScale>();
			twScale.to = new Vector3(0,0,0);
			twScale.style = UITweener.Style.Once;
			twScale.from = new Vector3(1,1,1);
			twScale.method = UITweener.Method.Linear;
			twScale.duration = 1.0f;
			twScale.Play(true);
			StartCoroutine(WaitAndRemove());
		}
        
    }
	
	/// <summary>
	/// Waits for the shrink tween to finish before hiding the group and refilling it.
	/// </summary>
	IEnumerator WaitAndRemove()
	{
		yield return new WaitForSeconds(1.0f);
		RewardGroup.SetActive(false);
		WaitAndAdd();
	}
	
	/// <summary>
	/// Reads the card at index CurrentQuestCard − 1. Cards up to 4 force the plain reward label and
	/// icon, which skips the intro texts in SetRewardDetail. Later cards follow SetRewardDetail's
	/// rules. The group then bounces from scale 0 to 1 over 1.5 seconds.
	/// </summary>
	void WaitAndAdd()
	{
		RewardGroup.SetActive(true);
		mQuestCard questCard = gEconomy.questCardsList[cMasterPrefs.Instance.CurrentQuestCard - 1];
		if(cMasterPrefs.Instance.CurrentQuestCard <=4 )
		{
			rewardLbl.gameObject.SetActive(true);
			rewardImage.gameObject.SetActive(true);
			powerpLbl.gameObject.SetActive(false);
			SetReward(questCard);
		}
		else
		{
			SetRewardDetail(questCard);
		}
		TweenScale twScale = RewardGroup.GetComponent<TweenScale>();
		twScale.style = UITweener.Style.Once;
		twScale.to = new Vector3(1,1,1);
		twScale.from = new Vector3(0,0,0);
		twScale.method = UITweener.Method.BounceIn;
		twScale.duration = 1.5f;
		twScale.Play(true);
	}

	void SetQuestNumberHeader(int currentQuest)
	{
		if(headerLbl == null)
		{
			Debug.LogError("Returning due to null :: HeaderLabel");
			return;
		}
        headerLbl.text = "" + currentQuest;

	}


	/// <summary>
	/// Ten quests make up each power-up: powerUpLevel is (q − 1) / 10, and level is q % 10 with 0
	/// mapped to 10. Quest 20 gives "MEGA DOZER  [ 10/10 ]" and quest 21 gives "FARM FENCE  [ 1/10
	/// ]". Quest 71 and above (powerUpLevel above 6) clears the label and logs an error.
	/// </summary>
	void SetHeader(int currentQuest)
	{
		if(headerLbl == null)
		{
			Debug.LogError("Returning due to null :: HeaderLabel");
			return;
		}
		
		int powerUpLevel = (currentQuest-1)/10;
		int level = currentQuest%10;

		if(level == 0)
		{
			level = 10;
		}
		
		if(powerUpLevel == 0)
		{
			headerLbl.text = "EGG ATTACK" + "  [ " + level + "/10 ]";
		}
		else if(powerUpLevel == 1)
		{
			headerLbl.text = "MEGA DOZER"+ "  [ " + level + "/10 ]";
		}
		else if(powerUpLevel == 2)
		{
			headerLbl.text = "FARM FENCE"+ "  [ " + level + "/10 ]";
		}
		else if(powerUpLevel == 3)
		{
			headerLbl.text = "SUPER EGG ATTACK"+ "  [ " + level + "/10 ]";
		
		}
		else if(powerUpLevel == 4)
		{
			headerLbl.text = "SUPER MEGA DOZER"+ "  [ " + level + "/10 ]" ;
		}
		else if(powerUpLevel == 5)
		{
			headerLbl.text = "SUPER FARM FENCE"+ "  [ " + level + "/10 ]" ;
		}
		else if(powerUpLevel == 6)
		{
			headerLbl.text = "TORNADO"+ "  [ " + level + "/10 ]";
		}
		else        
		{
			headerLbl.text = string.Empty;
			Debug.LogError("Invalid Quest ID");
		}
        // With encoding support off, square-bracket sequences in the header are shown as typed
        // instead of being parsed as NGUI markup.
        headerLbl.supportEncoding = false;
	}

    public static void UpdateArrow()
    {
    }
}
