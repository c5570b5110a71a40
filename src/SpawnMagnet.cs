/*
 * Click spawns the magnet coin at once through cSpawner.MorphSpawn, bypassing nextSpawn.
 */
using UnityEngine;

public class SpawnMagnet : MonoBehaviour
{

	public void OnClick()
	{
		cSpawner.MorphSpawn( cDevSpawner.coinRefData.coinTypeMagnet, false, true );
	}	
}
