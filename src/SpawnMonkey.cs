/*
 * Click queues prizeNine entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnMonkey : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeNine[Random.Range(0, 3)];
	}
}
