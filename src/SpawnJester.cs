/*
 * Click queues prizeTen entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnJester : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeTen[Random.Range(0, 3)];
	}
}
