using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public static class cSpawner
{
	static pInactiveReferences refs;
	public static bool zombieWarningShown = false;

	// the special coins' tags
	static string[] specialCoinTags = new string[] { "bonusCoin", "xpCoin", "magnetCoin", "karmaCoin", "blitzCoin",
		"cometCoin", "portalCoin", "prizeCoin", "premiumCoin", "jokerCoin" };

	public static pInactiveReferences coinRefData
	{
		get
		{
			// GameObject.Find sees only active objects, so "InactiveReferences" itself must be
			// active. A destroyed component compares equal to null in Unity, so after a scene
			// reload it is looked up again.
			if (refs == null)
				refs = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
			return refs;
		}
	}

	static List<mTableInstance> TableItems()
	{
		if (cTable.IsOceanTable())
			return gSimulation.tableItems_Ocean;
		return gSimulation.tableItems_Jungle;
	}

	public static bool isSpecialCoin(string tag)
	{
		// The match is exact and case sensitive against the list above.
		return System.Array.IndexOf(specialCoinTags, tag) >= 0;
	}

	// Drops the item at a random spot over the table.
	public static GameObject TableSpawn(GameObject prefab)
	{
		return DoSpawn(prefab, RandomTableSpot(), prefab.transform.rotation, false);
	}

	static Vector3 RandomTableSpot()
	{
		return new Vector3(Random.Range(gSimulation.dropMinX, gSimulation.dropMaxX), gSimulation.dropSpawnY,
			Random.Range(gSimulation.dropMinZ, gSimulation.dropMaxZ));
	}

	public static GameObject DoSpawn(GameObject prefab, Vector3 position, Quaternion rotation, bool showEffect)
	{
		// Instantiate copies the prefab's active state. Prefabs kept under the inactive references
		// come out inactive, hence SetActive(true).
		GameObject item = (GameObject)Object.Instantiate(prefab, position, rotation);
		item.SetActive(true);
		TableItems().Add(new mTableInstance() { instance = item });

		// Only special coins and spin tokens are counted at spawn; other tags change no counter.
		if (isSpecialCoin(item.tag))
			gSimulation.tableSpecialCoinCount++;
		else if (item.tag == "spinToken")
			gSimulation.spinTokenCount++;

		if (showEffect)
		{
			cAudio.PlaySound(cAudio.Sound.specialAppear);
			GameObject pfx = (GameObject)Object.Instantiate(coinRefData.pfx_special_spawn, position, Quaternion.identity);
			// Parented to the item, so the effect follows it and goes when the item is destroyed.
			pfx.transform.parent = item.transform;
		}
		return item;
	}

	// A prize falls in at the back edge of the table.
	public static GameObject DoPrizeSpawn(GameObject prefab, bool showEffect)
	{
		Vector3 position = new Vector3(Random.Range(gSimulation.edgeSpawnMinX, gSimulation.edgeSpawnMaxX), gSimulation.dropSpawnY,
			gSimulation.edgeSpawnZ);
		return DoSpawn(prefab, position, prefab.transform.rotation, showEffect);
	}

	// The item takes the place of a small coin on the table (onSmallCoin), else it drops at a random spot.
	public static GameObject MorphSpawn(GameObject prefab, bool showEffect, bool onSmallCoin)
	{
		if (onSmallCoin)
		{
			foreach (mTableInstance each in TableItems())
			{
				if (each.instance != null && each.instance.tag == "smallCoin")
				{
					GameObject coin = each.instance;
					// The return right after Remove ends the foreach, which must not go on over a
					// changed list.
					TableItems().Remove(each);
					// Destroy takes effect only at the end of the frame, so the coin's position
					// and rotation can still be read below.
					Object.Destroy(coin);
					return DoSpawn(prefab, coin.transform.position, coin.transform.rotation, showEffect);
				}
			}
		}
		return DoSpawn(prefab, RandomTableSpot(), prefab.transform.rotation, showEffect);
	}

	// The prize bar is full: the next prize (drawn from the pools) drops, and a new one will be drawn.
	public static void SpawnPrize()
	{
		// Read before the table's next prize is cleared to null.
		mNextPrize next = cNextBarPrize.GetNextPrize();
		cMasterPrefs.Instance.SetNextPrize(cMasterPrefs.Instance.TableId, null);
		DoPrizeSpawn(PrizePrefab(next.prizeId, next.prizeColor), true);
	}

	static GameObject PrizePrefab(int prizeId, int color)
	{
		pInactiveReferences r = coinRefData;
		GameObject[][] prizes = new GameObject[][] { r.prizeOne, r.prizeTwo, r.prizeThree, r.prizeFour, r.prizeFive,
			r.prizeSix, r.prizeSeven, r.prizeEight, r.prizeNine, r.prizeTen };
		// prizeId counts from 1 and color from 0. For example, prizeId 3 with color 0 gives
		// prizeThree[0]; a value out of range throws IndexOutOfRangeException.
		return prizes[prizeId - 1][color];
	}

	// Puts back the items of the table played, as saved (a new player gets the default table).
	public static void SpawnDefaultTable()
	{
		List<mTableItemState> states = cTable.IsOceanTable()
			? cMasterPrefs.Instance.OceanTableItems : cMasterPrefs.Instance.JungleTableItems;
		// With no saved list, nothing is spawned.
		if (states == null)
			return;
		foreach (mTableItemState state in states)
		{
			// Unity's Quaternion takes x, y, z, w in that order, as saved.
			DoSpawn(PrefabNamed(state.name), new Vector3(state.posX, state.posY, state.posZ),
				new Quaternion(state.rotX, state.rotY, state.rotZ, state.rotW), false);
		}
	}

	// The saved name is the prefab's: one of the inactive references, else a prefab in Resources.
	static GameObject PrefabNamed(string name)
	{
		// Only public fields are searched. A field that is neither a GameObject nor a GameObject
		// array gives a one-element array holding null, which is skipped.
		foreach (FieldInfo field in typeof(pInactiveReferences).GetFields())
		{
			object value = field.GetValue(coinRefData);
			GameObject[] prefabs = value as GameObject[] ?? new GameObject[] { value as GameObject };
			foreach (GameObject prefab in prefabs)
			{
				if (prefab != null && prefab.name == name)
					return prefab;
			}
		}
		// Resources.Load gives null for an unknown name, and Instantiate in DoSpawn then throws.
		return (GameObject)Resources.Load(name);
	}
}
