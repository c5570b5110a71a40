/*
 * On click, calls cDevSpawner.PrizeSpawn directly instead of setting nextSpawn.
 */
using UnityEngine;

public class SpawnDROP : MonoBehaviour 
{

	public void OnClick()
	{
		cDevSpawner.PrizeSpawn();
	}
}
