/*
 * Click queues prizeFive entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnPenguin : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeFive[Random.Range(0, 3)];
	}
}
