/*
 * Pulses the material's _AllPower value up and down between minStrength and maxStrength at
 * changeRate per second. Start and Reset restart it from the minimum, rising.
 */
using UnityEngine;

public class DozerGlow : MonoBehaviour {

	public float maxStrength = 3.0f;
	public float minStrength = 0.5f;
	public float changeRate = 2.0f;
	bool  increasingStrength = true;
	float currentStrength;

	public void Start() {
		Reset ();
	}

	public void Reset() {
		GetComponent<Renderer>().material.SetFloat("_AllPower", minStrength); // start at min strength
		increasingStrength = true;
		currentStrength = minStrength;
	}

	void Update () {
		// The direction flips only after a bound is passed, so the value slightly overshoots both
		// min and max.
		if (increasingStrength &&  currentStrength > maxStrength) {
			increasingStrength = false;
		}
		if (!increasingStrength &&  currentStrength < minStrength) {
			increasingStrength = true;
		}
		if (increasingStrength) {
			currentStrength += Time.deltaTime * changeRate;
		}
		if (!increasingStrength) {
			currentStrength -= Time.deltaTime * changeRate;
		}
		GetComponent<Renderer>().material.SetFloat("_AllPower", currentStrength);
	}
}
