/*
 * Builds a list of prize prefabs from a list of prize ids. For each id it picks one of three
 * variants at random from the matching array in prefabs. lastStamp and index are only stored here,
 * and prefabs must be assigned before loadPrefabs is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class mMultiSpawnPrize
{
    public float lastStamp = 0;
    public int index = 0;
    public List<GameObject> prizePrefabs = new List<GameObject>();
    public pInactiveReferences prefabs;

    public mMultiSpawnPrize()
    {

    }

    /// <summary>
    /// This appends and never clears, so calling it twice with ids [1, 2] leaves four prefabs. Ids
    /// outside 1 to 10 add nothing but still use up a random draw. Each prizeOne to prizeTen array
    /// needs at least three entries.
    /// </summary>
    public void loadPrefabs(List<int> prizeIds)
    {
        foreach (int id in prizeIds)
        {
            // Unity's int overload of Random.Range excludes its upper bound, so i is 0, 1 or 2.
            int i = UnityEngine.Random.Range(0, 3);
            if (id == 1)
            {
                prizePrefabs.Add(prefabs.prizeOne[i]);
            }
            else if (id == 2)
            {
                prizePrefabs.Add(prefabs.prizeTwo[i]);
            }
            else if (id == 3)
            {
                prizePrefabs.Add(prefabs.prizeThree[i]);
            }
            else if (id == 4)
            {
                prizePrefabs.Add(prefabs.prizeFour[i]);
            }
            else if (id == 5)
            {
                prizePrefabs.Add(prefabs.prizeFive[i]);
            }
            else if (id == 6)
            {
                prizePrefabs.Add(prefabs.prizeSix[i]);
            }
            else if (id == 7)
            {
                prizePrefabs.Add(prefabs.prizeSeven[i]);
            }
            else if (id == 8)
            {
                prizePrefabs.Add(prefabs.prizeEight[i]);
            }
            else if (id == 9)
            {
                prizePrefabs.Add(prefabs.prizeNine[i]);
            }
            else if (id == 10)
            {
                prizePrefabs.Add(prefabs.prizeTen[i]);
            }


        }

    }


}
