/*
 * On click, calls cDevSpawner.RandomSpawn directly instead of setting nextSpawn.
 */
using UnityEngine;

public class SpawnRAND : MonoBehaviour 
{

	public void OnClick()
	{
		cDevSpawner.RandomSpawn();
	}
}
