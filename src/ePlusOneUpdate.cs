using UnityEngine;

// The "+1" over the coin counter: floats up for a second, then hides and goes back to its place.
public class ePlusOneUpdate : MonoBehaviour
{
	private const float floatTime = 1f;
	private const float floatSpeed = 40f;
	private Vector3 startPosition;
	private float startTime;
	private bool floating = false;

	public void FloatUp()
	{
		if (!floating)
			startPosition = transform.localPosition;

		transform.localPosition = startPosition;
		startTime = Time.time;
		floating = true;
	}

	void Update()
	{
		if (!floating)
			return;

		float elapsed = Time.time - startTime;
		if (elapsed >= floatTime)
		{
			floating = false;
			transform.localPosition = startPosition;
			NGUITools.SetActive(gameObject, false);
			return;
		}
		transform.localPosition = new Vector3(startPosition.x, startPosition.y + floatSpeed * elapsed, startPosition.z);
	}
}
