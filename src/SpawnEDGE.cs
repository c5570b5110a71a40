/*
 * On click, calls cDevSpawner.EdgeSpawn directly instead of setting nextSpawn.
 */
using UnityEngine;

public class SpawnEDGE : MonoBehaviour 
{
	public void OnClick()
	{
		cDevSpawner.EdgeSpawn();
	}
}
