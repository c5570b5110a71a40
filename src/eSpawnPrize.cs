/*
 * On click, queues one prize entry as cDevSpawner's next spawn. prizeId 1 to 10 selects the
 * prizeOne to prizeTen array, and colorId is the index within it.
 */
using UnityEngine;

public class eSpawnPrize : MonoBehaviour
{
	public int prizeId;
	public int colorId;
	
	public void OnClick()
	{
		// Any prizeId outside 1 to 10 leaves nextSpawn unchanged; e.g. prizeId 3 with colorId 2
		// queues prizeThree[2].
		if(prizeId == 1)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeOne[colorId];
		else if(prizeId == 2)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeTwo[colorId];
		else if(prizeId == 3)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeThree[colorId];
		else if(prizeId == 4)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeFour[colorId];
		else if(prizeId == 5)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeFive[colorId];
		else if(prizeId == 6)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeSix[colorId];
		else if(prizeId == 7)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeSeven[colorId];
		else if(prizeId == 8)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeEight[colorId];
		else if(prizeId == 9)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeNine[colorId];
		else if(prizeId == 10)
			cDevSpawner.nextSpawn = cDevSpawner.coinRefData.prizeTen[colorId];
	}
}
