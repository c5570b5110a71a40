/*
 * On click, queues the potion entry as cDevSpawner's next spawn.
 */
using UnityEngine;

public class SpawnKarmaPotion : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.potion;
	}
}
