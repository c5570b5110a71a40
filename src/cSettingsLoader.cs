using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

// Fills gEconomy from the economy data (Resources/economy.json). A table holds "fields" (the names of a row's
// values, in order) and "rows" keyed as its dictionary is. A quest card row holds its card fields, then one
// array of "cellFields" for each cell.
public static class cSettingsLoader
{
	public static void LoadEconomy(TextAsset economyData)
	{
		JObject data = JObject.Parse(economyData.text);
		gEconomy.generalSettings = data["generalSettings"].ToObject<mGeneralSettings>();
		gEconomy.levels = Table<int, mLevel>(data["levels"]);
		gEconomy.upgradesChip = Table<string, mUpgradeChip>(data["upgradesChip"]);
		gEconomy.upgradesKarma = Table<string, mUpgradeKarma>(data["upgradesKarma"]);
		gEconomy.upgradesSpecial = Table<string, mUpgradeSpecial>(data["upgradesSpecial"]);
		gEconomy.researchSpeedups = Table<int, mResearchSpeedup>(data["researchSpeedups"]);

		JToken cards = data["questCards"];
		string[] cardFields = cards["fields"].ToObject<string[]>();
		string[] cellFields = cards["cellFields"].ToObject<string[]>();
		gEconomy.questCardsList = new Dictionary<int, mQuestCard>();
		foreach (JProperty row in ((JObject)cards["rows"]).Properties())
		{
			JArray values = (JArray)row.Value;
			mQuestCard card = Row<mQuestCard>(cardFields, values);
			card.id = int.Parse(row.Name);
			card.cellsList = new List<mQuestCell>();
			for (int i = cardFields.Length; i < values.Count; i++)
			{
				card.cellsList.Add(Row<mQuestCell>(cellFields, values[i]));
			}
			card.questCells = card.cellsList.Count;
			gEconomy.questCardsList.Add(card.id, card);
		}
	}

	private static Dictionary<K, T> Table<K, T>(JToken table)
	{
		string[] fields = table["fields"].ToObject<string[]>();
		Dictionary<K, T> dict = new Dictionary<K, T>();
		foreach (JProperty row in ((JObject)table["rows"]).Properties())
		{
			dict.Add((K)Convert.ChangeType(row.Name, typeof(K)), Row<T>(fields, row.Value));
		}
		return dict;
	}

	private static T Row<T>(string[] fields, JToken values)
	{
		JObject item = new JObject();
		for (int i = 0; i < fields.Length; i++)
		{
			item[fields[i]] = values[i];
		}
		return item.ToObject<T>();
	}
}
