/*
 * Calls cDevSpawner.OnOpen in Awake, before Start runs on this object.
 */
using UnityEngine;

public class eSpawnerSceneLoad : MonoBehaviour {

	void Awake ()
	{
		cDevSpawner.OnOpen();
	}
}
