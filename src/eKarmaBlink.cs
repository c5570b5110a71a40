using UnityEngine;

// The karma bar's blink when karma is collected: plays its alpha tween from the start.
public class eKarmaBlink : MonoBehaviour
{
	public void StartAlpha()
	{
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
