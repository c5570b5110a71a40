/*
 * Click queues prizeTwo entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnPuppy : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeTwo[Random.Range(0, 3)];
	}
}
