/*
 * Load restores this object from the XML under kSaveKey, or calls SetDefaultData when the key is
 * absent; ClearJunkPoolPrefsOnDisk empties the three prize pools and writes the whole object back
 * under the same key. Load reads a separate copy and moves every public instance field across by
 * reflection, so a new public field is restored without changing Load.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

// The old save's second part (XML, PlayerPrefs "game_save_ext"), added with the jungle table.
public class mPlayerExt
{
	public const string kSaveKey = "game_save_ext";

	public int instantKarmaCount;
	public string musicState;
	public float loginDailogShownTime;
	public int loginDailogCanceled;
	public int coinScore;
	public int prizeDropperCoins;
	public int totalPrizesForOceanTable;
	public string appReviewed;
	public bool paidUserEventSent;

	public int levelPowerupTornado;
	public int levelPowerupMonkeyDrum;
	public int levelPowerupPigme;
	public int levelPowerupAngryMonkey;
	public int levelPowerupFence;
	public int levelPowerupSpirt;
	public mUpgradeSlot[] karmaUpgrades = new mUpgradeSlot[6];

	public mQuestCardExt[] questCardsExt;
	public mNotificationInfo notificationInfo;
	public List<mTableItem> tableItems_Jungle;

	public List<mPoolPrize> spawnPool = new List<mPoolPrize>();
	public List<mPoolPrize> vodooSpawnPool = new List<mPoolPrize>();
	public List<mPoolPrize> notNeededPool = new List<mPoolPrize>();

	public void Load()
	{
		string xml = PlayerPrefs.GetString(kSaveKey, cPlayerPrefs.kNotFound);
		if (xml == cPlayerPrefs.kNotFound)
		{
			SetDefaultData();
			return;
		}
		mPlayerExt saved = (mPlayerExt)new XmlSerializer(typeof(mPlayerExt)).Deserialize(new StringReader(xml));
		// Constants are static, so kSaveKey is not among the fields copied.
		foreach (FieldInfo field in typeof(mPlayerExt).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			field.SetValue(this, field.GetValue(saved));
		}
	}

	/// <summary>
	/// Only these fields are set; the rest keep their initializers or type defaults, such as zero
	/// counts, the six default upgrade slots and empty pools.
	/// </summary>
	public void SetDefaultData()
	{
		instantKarmaCount = 1;
		musicState = "true";
		appReviewed = string.Empty;
		notificationInfo = new mNotificationInfo();

		// Each jungle powerup starts at level 1, not 0.
		levelPowerupTornado = 1;
		levelPowerupMonkeyDrum = 1;
		levelPowerupPigme = 1;
		levelPowerupAngryMonkey = 1;
		levelPowerupFence = 1;
		levelPowerupSpirt = 1;
	}

	// cPool builds its pools at start: the copies the old save kept are dropped from it.
	public void ClearJunkPoolPrefsOnDisk()
	{
		spawnPool.Clear();
		vodooSpawnPool.Clear();
		notNeededPool.Clear();

		StringWriterWithEncoding writer = new StringWriterWithEncoding(Encoding.UTF8);
		new XmlSerializer(typeof(mPlayerExt)).Serialize(writer, this);
		PlayerPrefs.SetString(kSaveKey, writer.ToString());
	}
}
