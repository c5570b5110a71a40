// The quest map and its card dialog (scene object "QuestReferences").
public static class cQuest
{
	private static pQuestCardReferences _refs;
	public static bool isQuestCompleted = false;

	public static pQuestCardReferences refs
	{
		get
		{
			if(_refs == null)
			{
				_refs = UnityEngine.GameObject.Find("QuestReferences").GetComponent<pQuestCardReferences>();
			}
			return _refs;
		}
	}

	public static void OpenCard(int cardId)
	{
		NGUITools.SetActive(refs.cardBuilder.questCardDialog, true);
		refs.cardBuilder.SetQuestCard(cardId);
		RefresCellUnLockedLabel(cardId);
	}

	public static void RefresCellUnLockedLabel(int tierId)
	{
		for(int cellId = 0; cellId < refs.cellUnlockedLabels.Length; cellId++)
		{
			NGUITools.SetActive(refs.cellUnlockedLabels[cellId], cQuestData.IsQuestCellUnLocked(tierId, cellId));
		}
	}

	// The card tierId is done: its reward is swapped for the next card's.
	public static void SetQuestCardLocked(int tierId)
	{
		refs.cardBuilder.AnimateReward();
	}
}
