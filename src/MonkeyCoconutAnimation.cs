/*
 * Walks a monkey forward along z to targetZ and throws a coconut missile toward targetSource. It
 * then turns through the rotationValue yaw angles, throwing at each one, and after powerValue
 * turns it swings back to yaw 0 and walks home. Update handles moving, turning and refilling the
 * hand. The waitBeforeThorwAndRotation coroutine times each launch and refill, then sets
 * isRotating or rotateToDefault for Update to act on.
 */
using UnityEngine;
using System.Collections;
public class MonkeyCoconutAnimation : MonoBehaviour
{
	public float zSpeed = 0;
	public float targetZ = 0;
	private Vector3 defaultPosition = Vector3.zero;
	public bool isMoveForward = true;
	private bool isAnimationPlay = false;
	private Animator monkeyAnimator;
	private bool isRotating = false;
	public float yRotationSpeed = 0;
	private int rotationIndex = 0;
	private bool rotateToDefault = false;
	/// <summary>
	/// Number of turns taken before heading home; it is static, so every instance shares it.
	/// </summary>
	public static int powerValue = 10;
	private int[] rotationValue = new int[]{ 18, 0, 342, 360 };      //Angles that can be set for cannon rotation
	private float velocityFactor = 25.0f;       //velocity factor multiplied with the throw direction, to get more distance of thrown missile
	private bool isCoconutMoveUpfromBasket = false;
	public GameObject spawnSource;
	public GameObject targetSource;
	public GameObject coconut;
	public GameObject coconutRef;
	public Vector3 coconutRefDefaultPos = Vector3.zero;
	private static pInactiveReferences refs;
	void Start ()
	{
		Initialize();
	}
	// Initialize all default varible for animation
	private void Initialize()
	{
		// Requires an object named InactiveReferences with a pInactiveReferences component; its
		// cannonMissile is the thrown prefab.
		refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
		defaultPosition = gameObject.transform.position;
		// ResetCoconut drops the hand coconut 7 units below this, and Update lifts it at 2 units
		// per second, so a refill takes 3.5 s.
		coconutRefDefaultPos = coconutRef.transform.localPosition;
		isAnimationPlay = false;
		isRotating = false;
		rotationIndex = 0;
		rotateToDefault = false;
		velocityFactor = 25.0f;
		this.monkeyAnimator = ((Animator)GetComponent ("Animator"));
	}
	void Update ()
	{
		if (isMoveForward)
		{
			if (transform.position.z < targetZ)
			{
				transform.Translate (new Vector3 (0.0f, 0.0f, zSpeed) * Time.deltaTime);
			}
			else if (!isAnimationPlay)
			{
				// isAnimationPlay makes this arrival throw happen once rather than every frame.
				monkeyAnimator.SetTrigger ("Throw");
				isAnimationPlay = true;
				StartCoroutine (waitBeforeThorwAndRotation ());
			}
		}
		else
		{
			if (transform.position.z > defaultPosition.z)
			{
				transform.Translate (new Vector3 (0.0f, 0.0f, -zSpeed) * Time.deltaTime);
			}
		}
		if (isRotating) {

			// The index wraps modulo 4, so rotationIndex 4 maps to 0 and the yaw goes back to 18.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (new Vector3 (0, rotationValue [rotationIndex % rotationValue.Length], 0)), yRotationSpeed * Time.deltaTime);
			// The target counts as reached once the yaw rounds to it, e.g. 17.6 counts as 18.
			if (Mathf.Round (transform.eulerAngles.y) == (rotationValue [rotationIndex % rotationValue.Length])) {
				monkeyAnimator.SetTrigger ("Throw");
				// Cleared before the coroutine starts, so each turn fires only one throw.
				isRotating = false;
				rotationIndex++;
				StartCoroutine (waitBeforeThorwAndRotation ());
			}
		}
		if (rotateToDefault) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (new Vector3 (0, 0, 0)), yRotationSpeed * Time.deltaTime);
			if (Mathf.Round (transform.eulerAngles.y) == 0) {
				// rotateToDefault stays set, so the monkey keeps being held at yaw 0 while it
				// walks back.
				isMoveForward = false;
			}
		}
		if (isCoconutMoveUpfromBasket) {
			if (coconutRef.transform.localPosition.y < coconutRefDefaultPos.y) {
				coconutRef.transform.Translate (new Vector3 (0.0f, 2.0f, 0.0f) * Time.deltaTime);
			} else {
				isCoconutMoveUpfromBasket = false;
			}
		}
	}
	//Thorw coconut from the monkey hand. Set position initial position and flying missile position to calculate angle.
	private void ThorwCoconut()
	{
		coconutRef.SetActive (false);
		Vector3 spawnPosition = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		GameObject missile = null;
		Vector3 target = Vector3.zero;
		spawnPosition = spawnSource.transform.position;
		target = targetSource.transform.position;
		missile = (GameObject)Instantiate (refs.cannonMissile, spawnPosition, Quaternion.Euler (0, 0, 0));
		// Launch speed is always velocityFactor, 25 units per second, whatever the distance; the
		// target only sets the direction.
		velocity = (target - spawnPosition).normalized * velocityFactor;
		missile.GetComponent<Rigidbody>().velocity = velocity; 
	}
	//Thorw the coconut from monkey towards target. Move coconut from hand position to basket position. Keep rotating until the power value is reached, then rotate back to default
	private IEnumerator waitBeforeThorwAndRotation()
	{
		// The missile launches 0.75 s after the Throw trigger, and the hand is refilled 0.5 s
		// after that.
		yield return new WaitForSeconds (0.75f);
		ThorwCoconut ();
		yield return new WaitForSeconds (0.5f);
		ResetCoconut ();
		// With powerValue 10, this gives the arrival throw plus ten turning throws before heading
		// home.
		if (MonkeyCoconutAnimation.powerValue != rotationIndex) {
			isRotating = true;
		} else {
			rotateToDefault = true;
		}
	}
	//Set coconut position in hand
	private void ResetCoconut()
	{
		isCoconutMoveUpfromBasket = true;
		coconutRef.SetActive (true);
		coconutRef.transform.localPosition = new Vector3 (coconutRefDefaultPos.x, coconutRefDefaultPos.y - 7.0f, coconutRefDefaultPos.z);
	}
}
