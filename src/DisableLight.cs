/*
 * Deactivates its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class DisableLight : MonoBehaviour
{

	void Start ()
	{
		gameObject.SetActive(false);
	}

	void Update ()
	{
	
	}
}
