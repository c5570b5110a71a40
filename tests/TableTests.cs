/*
 * Tests for the table. Each test starts from TestGame.Boot, which gives a fresh run with its first
 * three frames done. Game code is driven by sending messages such as OnClick or OnTriggerEnter to
 * bare GameObjects that carry the handler component. Time moves with FrameLoop.Run, and the tests
 * count 30 frames as one second of game time, so 30 * 6 is six seconds. Items placed on a table
 * are read back from the gSimulation list for that table, and only the live ones are counted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The table (issue 8): dev spawner, prize bar, dead zone, save and restore, fireworks and the table's animations.
public class TableTests
{
	// Counts the clones of the prefabs it is put on (engine data: a prefab's own script).
	class Spark : MonoBehaviour
	{
		/// <summary>
		/// Shared by every Spark on every prefab and kept across tests, so BootWithSparks clears it
		/// after attaching the component; only clones made afterwards are counted.
		/// </summary>
		public static System.Collections.Generic.List<string> made = new System.Collections.Generic.List<string>();
		/// <summary>
		/// Instantiate gives each copy the prefab name plus "(Clone)", and the fireworks tests
		/// match on exactly that string.
		/// </summary>
		void Awake() { made.Add(name); }
	}

	/// <summary>
	/// The spawner's reference set after boot. Tests read prefabs from it and also change tags and
	/// components on those shared prefabs.
	/// </summary>
	static pInactiveReferences Refs { get { return cSpawner.coinRefData; } }

	/// <summary>
	/// Entries whose instance was destroyed compare equal to null through Unity's overloaded ==, so
	/// they are dropped. List order is kept, so Skip, Last and TakeLast pick the newest items.
	/// </summary>
	static GameObject[] Live(System.Collections.Generic.List<mTableInstance> items)
	{
		return items.Where(i => i.instance != null).Select(i => i.instance).ToArray();
	}

	/// <summary>
	/// Gives the button the handler type's name and returns it, so a test can send OnClick again;
	/// the reset test does this.
	/// </summary>
	static GameObject Clicked<T>() where T : MonoBehaviour
	{
		GameObject button = new GameObject(typeof(T).Name);
		button.AddComponent<T>();
		button.SendMessage("OnClick");
		return button;
	}

	static void Trigger(GameObject zone, GameObject item)
	{
		// The item gets a new BoxCollider, which is passed as the trigger argument, and it keeps
		// that collider afterwards.
		zone.SendMessage("OnTriggerEnter", item.AddComponent<BoxCollider>());
	}

	[Fact]
	public void SpawnerSceneOpensTheDevSpawner()
	{
		TestGame.Boot();
		new GameObject("SpawnerScene").AddComponent<eSpawnerSceneLoad>();
		// Assert.Same checks that cDevSpawner holds the scene's own component instance, not an
		// equal copy.
		Assert.Same(GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>(), cDevSpawner.coinRefData);
	}

	[Fact]
	public void SpawnButtonsChooseTheirItem()
	{
		TestGame.Boot();
		new GameObject("SpawnerScene").AddComponent<eSpawnerSceneLoad>();
		pInactiveReferences r = cDevSpawner.coinRefData;
		Clicked<SpawnBlitz>();
		Assert.Same(r.coinTypeBlitz, cDevSpawner.nextSpawn);
		Clicked<SpawnKarmaPotion>();
		Assert.Same(r.potion, cDevSpawner.nextSpawn);
		Clicked<SpawnDollar>();
		Assert.Same(r.coinTypePremium, cDevSpawner.nextSpawn);
		Clicked<SpawnCar>();
		// The car button picks from the whole prizeEight array, so any colour passes.
		Assert.Contains(cDevSpawner.nextSpawn, r.prizeEight);

		GameObject button = new GameObject("Prize");
		eSpawnPrize prize = button.AddComponent<eSpawnPrize>();
		prize.prizeId = 7;
		prize.colorId = gConstants.coinColorRed;
		button.SendMessage("OnClick");
		// prizeId 7 selects the prizeSeven array, and the test expects the red colour id to select
		// index 2 within it.
		Assert.Same(r.prizeSeven[2], cDevSpawner.nextSpawn);
	}

	[Fact]
	public void RandEdgeAndDropPutTheChosenItemOnTheTable()
	{
		TestGame.Boot();
		new GameObject("SpawnerScene").AddComponent<eSpawnerSceneLoad>();
		int before = Live(gSimulation.tableItems_Jungle).Length;
		cDevSpawner.nextSpawn = null;
		Clicked<SpawnRAND>();
		Clicked<SpawnEDGE>();
		Clicked<SpawnDROP>();
		// With nothing chosen, all three placement buttons must leave the table unchanged.
		Assert.Equal(before, Live(gSimulation.tableItems_Jungle).Length);

		cDevSpawner.nextSpawn = Refs.coinTypeXP;
		Clicked<SpawnRAND>();
		Clicked<SpawnEDGE>();
		Clicked<SpawnDROP>();
		// The three new clones come in click order: RAND, then EDGE, then DROP. The next asserts
		// check each one's own placement rule.
		GameObject[] spawned = Live(gSimulation.tableItems_Jungle).Skip(before).ToArray();
		Assert.Equal(3, spawned.Length);
		Assert.All(spawned, s => Assert.Equal("coinTypeXP(Clone)", s.name));
		Assert.InRange(spawned[0].transform.position.x, gSimulation.dropMinX, gSimulation.dropMaxX);
		Assert.Equal(4.8f, spawned[1].transform.position.z);
		Assert.Equal(gSimulation.edgeSpawnZ, spawned[2].transform.position.z);
	}

	[Fact]
	public void SpawnMagnetMorphsASmallCoin()
	{
		TestGame.Boot();
		new GameObject("SpawnerScene").AddComponent<eSpawnerSceneLoad>();
		// Magnet spawning finds its target by tag, so the prefabs are given the tags the game
		// looks for, and their clones carry them.
		Refs.coinSmall.tag = "smallCoin";
		Refs.coinTypeMagnet.tag = "magnetCoin";
		GameObject coin = cSpawner.DoSpawn(Refs.coinSmall, new Vector3(-2f, 1f, -1f), Quaternion.identity, false);
		int specials = gSimulation.tableSpecialCoinCount;

		Clicked<SpawnMagnet>();
		// One frame lets the replaced small coin's deferred destroy take effect before the null
		// check.
		FrameLoop.Run(1);
		Assert.True(coin == null);
		GameObject magnet = Live(gSimulation.tableItems_Jungle).Last();
		Assert.Equal("coinTypeMagnet(Clone)", magnet.name);
		// The magnet takes the exact position of the coin it replaced and adds one to the
		// special-coin count.
		Assert.Equal(new Vector3(-2f, 1f, -1f), magnet.transform.position);
		Assert.Equal(specials + 1, gSimulation.tableSpecialCoinCount);

		// No small coin left on the table: the magnet drops at a random spot.
		foreach (GameObject each in Live(gSimulation.tableItems_Jungle))
			each.tag = "Untagged";
		// Every live item is untagged first, so no target can be found and the fallback random
		// spot is used.
		Clicked<SpawnMagnet>();
		Assert.InRange(Live(gSimulation.tableItems_Jungle).Last().transform.position.z, gSimulation.dropMinZ, gSimulation.dropMaxZ);
	}

	[Fact]
	public void ResetTableClearsTheOceanTableAndSpawnsTheDefaultOne()
	{
		TestGame.Boot();
		// The table id is set before the spawner scene loads, so the reset acts on the ocean
		// table. The bonus coin spawned next must be gone afterwards.
		cMasterPrefs.Instance.TableId = gConstants.oceanTableId;
		new GameObject("SpawnerScene").AddComponent<eSpawnerSceneLoad>();
		cSpawner.TableSpawn(Refs.coinTypeBonus);
		GameObject reset = Clicked<ResetTable>();
		reset.SendMessage("OnClick");
		FrameLoop.Run(1);
		GameObject[] items = Live(gSimulation.tableItems_Ocean);
		// After one frame the ocean list is expected to hold only the default layout of small
		// coins, the first at a fixed spot.
		Assert.Equal(24, items.Length);
		Assert.All(items, i => Assert.Equal("coinSmall(Clone)", i.name));
		Assert.Equal(new Vector3(-5.1f, 0.6f, -1.6f), items[0].transform.position);
	}

	[Fact]
	public void FullPrizeBarDropsTheNextPrizeAndDrawsAnother()
	{
		TestGame.Boot();
		mNextPrize next = cNextBarPrize.GetNextPrize();
		// prizeId is 1-based across the ten arrays and prizeColor indexes within one. For example,
		// prizeId 3 with colour 1 picks Refs.prizeThree[1].
		GameObject prefab = new[] { Refs.prizeOne, Refs.prizeTwo, Refs.prizeThree, Refs.prizeFour, Refs.prizeFive, Refs.prizeSix,
			Refs.prizeSeven, Refs.prizeEight, Refs.prizeNine, Refs.prizeTen }[next.prizeId - 1][next.prizeColor];
		// Setting the coins equal to the level's PrizeDropRate fills the bar. The bar update then
		// drops the prize at the edge, resets the coins to 0 and clears the stored next prize for
		// the jungle table.
		cMasterPrefs.Instance.PrizeDropperCoins = gEconomy.levels[cMasterPrefs.Instance.Level].PrizeDropRate;
		cHud.UpdatePrizeDropperBar();

		GameObject prize = Live(gSimulation.tableItems_Jungle).Last();
		Assert.Equal(prefab.name + "(Clone)", prize.name);
		Assert.Equal(gSimulation.edgeSpawnZ, prize.transform.position.z);
		Assert.Equal("pfx_special_spawn(Clone)", prize.transform.GetChild(0).name);
		Assert.Equal(0, cMasterPrefs.Instance.PrizeDropperCoins);
		Assert.Null(cMasterPrefs.Instance.GetNextPrize(gConstants.jungleTableId));
	}

	[Fact]
	public void LevelUpRewardsDropOnTheTable()
	{
		TestGame.Boot();
		gSimulation.levelupRewards = new[] {
			new mlevelupReward { rewardType = mlevelupReward.RewardType.token },
			new mlevelupReward { rewardType = mlevelupReward.RewardType.chips, chipId = 5 } };
		Refs.spinToken.tag = "spinToken";
		int tokens = gSimulation.spinTokenCount;
		cData.SpawnLevelupReward();
		GameObject[] items = Live(gSimulation.tableItems_Jungle).TakeLast(2).ToArray();
		Assert.Equal(new[] { "spinToken(Clone)", "coinTypeBlitz(Clone)" }, items.Select(i => i.name));
		// Each reward spawn gets the special spawn effect as its first child.
		Assert.All(items, i => Assert.Equal("pfx_special_spawn(Clone)", i.transform.GetChild(0).name));
		Assert.Equal(tokens + 1, gSimulation.spinTokenCount);
	}

	[Fact]
	public void DeadZoneCountsWhatFallsInAndDestroysIt()
	{
		TestGame.Boot();
		GameObject zone = new GameObject("DeadZone");
		zone.AddComponent<cDeadZone>();

		float karma = cTableCurrentKarmas.GetKarmaFillForCurrentTable();
		GameObject coin = new GameObject("coin") { tag = "smallCoin" };
		Trigger(zone, coin);
		Assert.True(cTableCurrentKarmas.GetKarmaFillForCurrentTable() > karma);

		// Counters start at 2, so the expected drop to 1 is visible.
		gSimulation.spinTokenCount = 2;
		Trigger(zone, new GameObject("token") { tag = "spinToken" });
		Assert.Equal(1, gSimulation.spinTokenCount);

		gSimulation.tableSpecialCoinCount = 2;
		Trigger(zone, new GameObject("joker") { tag = "jokerCoin" });
		Assert.Equal(1, gSimulation.tableSpecialCoinCount);

		GameObject prize = new GameObject("prize") { tag = "prize" };
		prize.AddComponent<pOriginalPrizeState>();
		Trigger(zone, prize);
		// A caught prize is flagged so that a second trigger is ignored; PrizeIsCaughtOnlyOnce
		// checks that a flagged prize is not destroyed.
		Assert.True(prize.GetComponent<pOriginalPrizeState>().ignoreTrigger);

		GameObject eventBox = new GameObject("EventBox");
		GameObject eventItem = new GameObject("EventItem") { tag = "EventPrefab" };
		eventItem.transform.parent = eventBox.transform;
		// The item's parent box is expected to be destroyed along with it, which the eventBox null
		// check below covers.
		Trigger(zone, eventItem);

		GameObject fence = new GameObject("fence") { tag = "jungleFence" };
		Trigger(zone, fence);
		// Destroy is deferred to the end of the frame, so one frame must run before the null
		// checks.
		FrameLoop.Run(1);
		Assert.True(coin == null && prize == null && eventBox == null);
		Assert.True(fence != null);
	}

	[Fact]
	public void PrizeIsCaughtOnlyOnce()
	{
		TestGame.Boot();
		GameObject zone = new GameObject("DeadZone");
		zone.AddComponent<cDeadZone>();
		GameObject prize = new GameObject("prize") { tag = "prize" };
		prize.AddComponent<pOriginalPrizeState>().ignoreTrigger = true;
		Trigger(zone, prize);
		FrameLoop.Run(1);
		Assert.True(prize != null);
	}

	[Fact]
	public void TableIsSavedOnPauseAndPutBackAtTheNextStart()
	{
		string path = TestGame.Boot();
		Assert.Equal(24, Live(gSimulation.tableItems_Jungle).Length);
		cSpawner.DoSpawn(Refs.coinTypeJoker, new Vector3(-1f, 0.6f, -0.5f), Quaternion.Euler(0, 90, 0), false);
		FrameLoop.Pause(true);

		// Pause saved the table to this folder. Booting on the same folder should restore the
		// default 24 items with the joker appended last, with its rotation compared to two decimal
		// places.
		TestGame.Boot(folder: path);
		GameObject[] items = Live(gSimulation.tableItems_Jungle);
		Assert.Equal(25, items.Length);
		Assert.Equal("coinTypeJoker(Clone)", items[24].name);
		Assert.Equal(new Vector3(-1f, 0.6f, -0.5f), items[24].transform.position);
		Assert.Equal(90f, items[24].transform.eulerAngles.y, 2);
	}

	// a new run whose plain and quest fireworks count their clones
	static void BootWithSparks()
	{
		TestGame.Boot();
		// All six prefabs, plain and quest, get Spark so every firework clone is recorded.
		pFireworksReferences refs = GameObject.Find("FireworksReferences").GetComponent<pFireworksReferences>();
		foreach (GameObject prefab in new[] { refs.purpleFireworks, refs.redFireworks, refs.yellowFireworks, refs.purpleFireworksQuest,
			refs.redFireworksQuest, refs.yellowFireworksQuest })
			prefab.AddComponent<Spark>();
		Spark.made.Clear();
	}

	[Fact]
	public void FireworksRunTwelveSecondsWithTheirSet()
	{
		BootWithSparks();
		// Exact names are matched, so "redFireworks" does not count the quest variants.
		Func<string, int> count = name => Spark.made.Count(n => n == name + "(Clone)");
		// Setting the flag before start selects the quest set. By six seconds, more than five
		// quest clones are expected and no plain red ones.
		cFireworks.isQuestFireWork = true;
		cFireworks.StartFireworks();
		FrameLoop.Run(30 * 6);
		int quest = count("purpleFireworksQuest") + count("redFireworksQuest") + count("yellowFireworksQuest");
		Assert.True(quest > 5);
		Assert.Equal(0, count("redFireworks"));
		FrameLoop.Run(30 * 7);
		// Thirteen seconds have passed, which is beyond the twelve-second run, so the next three
		// seconds must add no clones.
		int all = count("purpleFireworksQuest") + count("redFireworksQuest") + count("yellowFireworksQuest");
		FrameLoop.Run(30 * 3);
		Assert.Equal(all, count("purpleFireworksQuest") + count("redFireworksQuest") + count("yellowFireworksQuest"));

		cFireworks.StopFireworks();
		cFireworks.StartFireworks();
		FrameLoop.Run(30 * 2);
		// After a stop and a new start, the test expects plain fireworks.
		Assert.True(count("purpleFireworks") + count("redFireworks") + count("yellowFireworks") > 0);
	}

	[Fact]
	public void ACompletedQuestCardAndALevelUpStartTheirFireworks()
	{
		BootWithSparks();
		for (int cell = 0; cell < gEconomy.questCardsList[1].questCells; cell++)
			cQuestData.UnlockQuestCell(1, cell);
		FrameLoop.Run(30 * 2);
		Assert.False(cQuest.isQuestCompleted);
		Assert.True(cFireworks.isQuestFireWork);
		Assert.True(Spark.made.Count > 0);
		Assert.All(Spark.made, n => Assert.EndsWith("Quest(Clone)", n));

		Spark.made.Clear();
		cHudDialogs.ShowLevelUpDialog(2);
		FrameLoop.Run(30 * 2);
		Assert.False(cFireworks.isQuestFireWork);
		Assert.True(Spark.made.Count > 0);
		// Quest names end in "Quest(Clone)", so this suffix check excludes them.
		Assert.All(Spark.made, n => Assert.EndsWith("Fireworks(Clone)", n));
	}

	[Fact]
	public void ALevelUpDropsItsTwoRewardsOnTheTable()
	{
		TestGame.Boot();
		var prefabs = new[] { Refs.spinToken, Refs.coin25, Refs.potion, Refs.coinTypeBonus, Refs.coinTypeXP, Refs.coinTypeKarma, Refs.coinTypeBlitz,
			Refs.coinTypeComet, Refs.coinTypeSidePortal, Refs.coinTypePrize, Refs.coinTypePremium, Refs.coinTypeJoker }.Select(p => p.name + "(Clone)");
		int before = gSimulation.tableItems_Jungle.Count;
		cHudDialogs.ShowLevelUpDialog(2);
		// The raw list is counted here, not the live items, so exactly two new entries are
		// expected; each must be a clone of one of the twelve listed prefabs.
		Assert.Equal(before + 2, gSimulation.tableItems_Jungle.Count);
		foreach (mTableInstance item in gSimulation.tableItems_Jungle.Skip(before))
			Assert.Contains(item.instance.name, prefabs);
		Assert.All(gSimulation.levelupRewards, r => Assert.InRange(r.chipId, 1, 10));
	}

	[Fact]
	public void TableAnimationsRunOnTheFrameLoop()
	{
		TestGame.Boot();
		GameObject prize = new GameObject("prize");
		// The object stays inactive until all its parts are added, so the script's Awake only runs
		// once the Rigidbody, collider and model child exist.
		prize.SetActive(false);
		prize.AddComponent<Rigidbody>();
		prize.AddComponent<MeshCollider>();
		new GameObject("model").transform.parent = prize.transform;
		prize.transform.position = new Vector3(2f, 1f, 0f);
		prize.AddComponent<CoinFloatAway>();
		prize.SetActive(true);
		FrameLoop.Run(30);
		Assert.True(prize.transform.position.y > 2f && prize.transform.position.x < 2f);
		FrameLoop.Run(30 * 5);
		// After one second the prize has floated up and to the left. Five seconds later it has
		// been destroyed.
		Assert.True(prize == null);

		GameObject monkey = new GameObject("Monkey");
		monkey.AddComponent<Animator>();
		MonkeyCoconutAnimation anim = monkey.AddComponent<MonkeyCoconutAnimation>();
		anim.coconutRef = new GameObject("coconut");
		anim.spawnSource = new GameObject("hand");
		anim.targetSource = new GameObject("target");
		anim.targetSource.transform.position = new Vector3(0f, 0f, 10f);
		// The missile prefab gets a Rigidbody so that its clone has a velocity to check.
		Refs.cannonMissile.AddComponent<Rigidbody>();
		anim.zSpeed = 3f;
		anim.targetZ = 3f;
		FrameLoop.Run(30 * 3);
		Assert.True(monkey.transform.position.z >= 3f);
		Assert.Contains("Throw", monkey.GetComponent<Animator>().triggers);
		GameObject missile = GameObject.Find("cannonMissile(Clone)");
		Assert.Equal(25f, missile.GetComponent<Rigidbody>().velocity.z, 2);

		GameObject tap = new GameObject("TapHere");
		tap.SetActive(false);
		tap.AddComponent<Renderer>();
		tap.AddComponent<TapHereAnim>();
		tap.SetActive(true);
		FrameLoop.Run(10);
		// The fade shows within ten frames. Deactivating the object removes its iTween after one
		// frame.
		Assert.True(tap.GetComponent<Renderer>().material.color.a < 1f);
		tap.SetActive(false);
		FrameLoop.Run(1);
		Assert.Null(tap.GetComponent<iTween>());

		GameObject zone = new GameObject("Defreeze");
		zone.AddComponent<eRotationDefreeze>();
		GameObject item = new GameObject("prize") { tag = "prize" };
		Trigger(zone, item);
		FrameLoop.Run(1);
		// A prize entering the defreeze zone must survive.
		Assert.True(item != null);
	}
}
