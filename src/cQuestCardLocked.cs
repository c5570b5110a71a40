using UnityEngine;

public class cQuestCardLocked : MonoBehaviour {
	
	public GameObject LockedImage;

	public int questTier; 
	
	/// <summary>
	/// Checked once at start; a tier revealed later does not hide the image until the object starts
	/// again.
	/// </summary>
	void Start () {
		
		// Un-Hide, if quest in progress or if quest is revealed. 
		
		if(cQuestData.IsQuestCardInProgress(this.questTier) || cQuestData.IsQuestCardRevealed(this.questTier) ){
			LockedImage.SetActive(false);
		}
	}
}
