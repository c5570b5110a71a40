/*
 * Click only calls cSlot.HighlightComingSoon and starts no spin.
 */
using UnityEngine;

public class eSpin : MonoBehaviour {

	void OnClick()
	{
		cSlot.HighlightComingSoon();
	}
}
