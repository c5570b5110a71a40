/*
 * Click queues prizeSeven entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnPanda : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeSeven[Random.Range(0, 3)];
	}
}
