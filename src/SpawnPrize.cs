/*
 * On click, queues the prize coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnPrize : MonoBehaviour 
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypePrize;
	}
}
