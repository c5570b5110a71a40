/*
 * On click, queues the comet coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnComet : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypeComet;
	}
}
