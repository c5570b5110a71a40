/*
 * Each ZoomIn call steps the camera's field of view down toward targetFOV, and each ZoomOut call
 * steps it back up toward the value read in Start. Reset snaps it straight back to that value.
 */
using UnityEngine;

public class AnimateFOV : MonoBehaviour {

	public float speed = 3.0f;
	public float targetFOV = 30f;
	Camera cam;
	private float defaultFOV;

	// Use this for initialization
	void Start () {
	
		cam = GetComponent<Camera>();
		defaultFOV = cam.fov;

	}
		
	public void ZoomIn() {
	
		float incrementValue = 0.0f;
		incrementValue = -1.0f * speed * Time.deltaTime;
		// Clamps instead of overshooting, e.g. fov 30.05 minus a 0.1 step lands on 30.
		if (cam.fov + incrementValue < targetFOV) {
			cam.fov = targetFOV;
		} else {
			cam.fov += incrementValue;
		}
	}
	public void ZoomOut() {

		float incrementValue = 0.0f;
		incrementValue =  speed * Time.deltaTime;
		if (cam.fov + incrementValue > defaultFOV) {
			cam.fov = defaultFOV;
		} else {
			cam.fov += incrementValue;
		}
	}
	public void Reset() {
		cam.fov = defaultFOV;
	}
}
