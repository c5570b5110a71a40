/*
 * On click, queues the XP coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnXP : MonoBehaviour
{

	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypeXP;
	}	
}
