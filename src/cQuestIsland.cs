using UnityEngine;

public class cQuestIsland : MonoBehaviour
{
	// The last island pulses until every quest is done.
	public void destroyLastQuestScale()
	{
		TweenScale tween = GetComponent<TweenScale>();
		if(tween != null)
		{
			Destroy(tween);
		}
	}
}
