/*
 * On click, queues the spin token as cDevSpawner's next spawn.
 */
using UnityEngine;

public class SpawnSpinToken : MonoBehaviour
{
	public void OnClick()
	{
		cDevSpawner.nextSpawn = cDevSpawner.coinRefData.spinToken;
	}
}
