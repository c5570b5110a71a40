using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// The old save's third part (XML, PlayerPrefs "game_save_ext2"): the karma type and fill of each table.
public class mPlayerExt2
{
	public const string kSaveKey = "game_save_ext2";

	public int[] karmaTypes;
	public float[] karmaFills;

	public void Load()
	{
		string xml = PlayerPrefs.GetString(kSaveKey, cPlayerPrefs.kNotFound);
		if (xml == cPlayerPrefs.kNotFound)
		{
			SetDefaultData();
			return;
		}
		mPlayerExt2 saved = (mPlayerExt2)new XmlSerializer(typeof(mPlayerExt2)).Deserialize(new StringReader(xml));
		karmaTypes = saved.karmaTypes;
		karmaFills = saved.karmaFills;
	}

	// The ocean table keeps the karma of the old player, the jungle one starts empty.
	public void SetDefaultData()
	{
		karmaTypes = new int[] { gPlayer.data.karmaType, 6 }; // 6: the jungle table's first karma type
		karmaFills = new float[] { gPlayer.data.karma, 0f };
	}

	// The old server state holds no third part: the karma comes from its player.
	public void LoadExt2FromServerResponse(Dictionary<string, object> userData)
	{
		SetDefaultData();
	}
}
