/*
 * Ten fields, one per prize kind, each a 2 by 3 grid of stored counts. The constructor, when the
 * old player is loaded, and LoadPrizesFromServerResponse both pass a player to LoadFromPlayer,
 * which writes only the ocean table's row and leaves the other row as it was.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

// The prizes of the old save, indexed [table, color]. The old player held them for the ocean table only.
public class mStoredPrizes
{
	/// <summary>
	/// Row 0 is the ocean table (gConstants.oceanTableId); columns are the colors 0 to 2.
	/// </summary>
	public mPrizeStored[,] prize1 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize2 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize3 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize4 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize5 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize6 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize7 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize8 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize9 = new mPrizeStored[2, 3];
	public mPrizeStored[,] prize10 = new mPrizeStored[2, 3];

	public mStoredPrizes()
	{
		if (gPlayer.data != null)
			LoadFromPlayer(gPlayer.data);
	}

	// The old server state holds the prizes in its player.
	public void LoadPrizesFromServerResponse(Dictionary<string, object> data)
	{
		XmlSerializer deserializer = new XmlSerializer(typeof(mPlayerJson));
		// The state is XML under the "user_data" key, read into mPlayerJson.
		mPlayerJson state = (mPlayerJson)deserializer.Deserialize(new StringReader(data["user_data"].ToString()));
		LoadFromPlayer(state.player);
	}

	private void LoadFromPlayer(mPlayer player)
	{
		mPrizeStored[][] oldPrizes = { player.prize1, player.prize2, player.prize3, player.prize4, player.prize5,
			player.prize6, player.prize7, player.prize8, player.prize9, player.prize10 };
		mPrizeStored[][,] prizes = { prize1, prize2, prize3, prize4, prize5, prize6, prize7, prize8, prize9, prize10 };
		for (int prize = 0; prize < prizes.Length; prize++)
		{
			for (int color = 0; color < 3; color++)
			{
				// Example: the old player's prize3[2] goes to prize3[0, 2], ocean row, color 2.
				prizes[prize][gConstants.oceanTableId, color] = oldPrizes[prize][color];
			}
		}
	}
}
