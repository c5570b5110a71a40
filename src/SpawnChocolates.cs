/*
 * Click queues prizeFour entry 0, 1 or 2, picked at random.
 */
using UnityEngine;

public class SpawnChocolates : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeFour[Random.Range(0, 3)];
	}
}
