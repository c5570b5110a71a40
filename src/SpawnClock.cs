/*
 * Click queues prizeSix entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnClock : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeSix[Random.Range(0, 3)];
	}
}
