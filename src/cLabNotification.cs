using UnityEngine;

// The coin lab's notice (scene object "LabNotification"), kept over scene loads: shown, then it fades out.
public static class cLabNotification
{
	private static UILabel label = null;

	public static void Initialize()
	{
		label = GameObject.Find("LabNotification").GetComponent<UILabel>();
		Object.DontDestroyOnLoad(label.gameObject);
		NGUITools.SetActive(label.gameObject, false);
	}

	public static void ShowNotification(UpgradeType type, int id, int level, bool researchStarted, bool boughtWithBucks = false)
	{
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
