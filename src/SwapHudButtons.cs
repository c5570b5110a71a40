using UnityEngine;

// The two offer buttons of the HUD (starter pack, special offer) take turns at the front place, every few seconds.
public class SwapHudButtons : Singleton<SwapHudButtons>
{
	private const int swapSeconds = 5;
	private int ticks = 0;

	public void Init()
	{
		ticks = 0;
	}

	// once a second, while the HUD is shown
	public void Tick()
	{
		if (++ticks < swapSeconds)
			return;

		ticks = 0;
		GameObject a = cHud.refs.starterPackBtn;
		GameObject b = cHud.refs.specialOfferBtn;
		if (!a.activeSelf || !b.activeSelf)
			return;

		Vector3 position = a.transform.localPosition;
		a.transform.localPosition = b.transform.localPosition;
		b.transform.localPosition = position;
	}
}
