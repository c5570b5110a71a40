/*
 * On click, queues the premium coin type as the next dev spawn.
 */
using UnityEngine;

public class SpawnDollar : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.coinTypePremium;
	}
}
