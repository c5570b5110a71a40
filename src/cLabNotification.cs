using UnityEngine;

public static class cLabNotification
{
	private static UILabel label = null;

	public static void Initialize()
	{
		GameObject notification = new GameObject("LabNotification");
		Object.DontDestroyOnLoad(notification);
		label = notification.AddComponent<UILabel>();
		notification.AddComponent<TweenAlpha>();
		NGUITools.SetActive(notification, false);
	}

	public static void ShowNotification(UpgradeType type, int id, int level, bool researchStarted, bool boughtWithBucks = false)
	{
		if(label == null)
		{
			return;
		}
		string name = cData.GetNameStringForId(id - 1, type);
		if(researchStarted)
		{
			label.text = "Researching " + name + " Level " + level;
		}
		else if(boughtWithBucks)
		{
			label.text = name + " upgraded to Level " + level + " with Party Bucks";
		}
		else
		{
			label.text = name + " research complete: Level " + level;
		}
		NGUITools.SetActive(label.gameObject, true);

		// Shown, then fades out.
		TweenAlpha fade = label.GetComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 3f;
		fade.ResetToBeginning();
		fade.Play(true);
	}
}
