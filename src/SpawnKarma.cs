/*
 * On click, queues the karma coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnKarma : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypeKarma;
	}
}
