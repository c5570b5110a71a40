using UnityEngine;

public static class cQuest
{
	// Set by the quest scene while it is shown.
	public static pQuestCardReferences refs = null;
	public static bool isQuestCompleted = false;

	public static void OpenCard(int cardId)
	{
		if(refs == null)
		{
			return;
		}
		NGUITools.SetActive(refs.cardBuilder.questCardDialog, true);
		refs.cardBuilder.SetQuestCard(cardId);
		RefresCellUnLockedLabel(cardId);
	}

	public static void RefresCellUnLockedLabel(int tierId)
	{
		if(refs == null)
		{
			return;
		}
		for(int cellId = 0; cellId < refs.cellUnlockedLabels.Length; cellId++)
		{
			NGUITools.SetActive(refs.cellUnlockedLabels[cellId], cQuestData.IsQuestCellUnLocked(tierId, cellId));
		}
	}

	// The card tierId is done: its reward is swapped for the next card's.
	public static void SetQuestCardLocked(int tierId)
	{
		if(refs == null)
		{
			return;
		}
		refs.cardBuilder.AnimateReward();
	}
}
