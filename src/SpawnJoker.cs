/*
 * On click, queues the joker coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnJoker : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypeJoker;
	}
}
