/*
 * On click, queues the side portal coin type as the next spawn.
 */
using UnityEngine;

public class SpawnPortal : MonoBehaviour 
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypeSidePortal;
	}
}
