/*
 * Maps a coin type id to the matching prefab held in prefabs. It also stores spawn bookkeeping
 * (lastStamp, coinIds, index) that it never reads itself. prefabs must be assigned before
 * GetPrefab is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class mMultiSpawnSpecial
{
    public float lastStamp = 0;
    /// <summary>
    /// coinIds starts null, unlike the prefab list in mMultiSpawnPrize, so it must be assigned
    /// before use.
    /// </summary>
    public List<int> coinIds;
    public int index = 0;
    public pInactiveReferences prefabs;

    public mMultiSpawnSpecial()
    {

    }

    /// <summary>
    /// Compares id with each ogConstants.CoinType value cast to int, in turn. Any id that matches
    /// none of the listed types, including negative or unknown values, falls through to the joker
    /// prefab, so this never signals an invalid id.
    /// </summary>
    public GameObject GetPrefab(int id)
    {
        if (id == (int)ogConstants.CoinType.small)
        {
            return prefabs.coinSmall;
        }
        else if (id == (int)ogConstants.CoinType.bonus)
        {
            return prefabs.coinTypeBonus;
        }
        else if (id == (int)ogConstants.CoinType.xp)
        {
            return prefabs.coinTypeXP;
        }
        else if (id == (int)ogConstants.CoinType.magnet)
        {
            return prefabs.coinTypeMagnet;
        }
        else if (id == (int)ogConstants.CoinType.karma)
        {
            return prefabs.coinTypeKarma;
        }
        else if (id == (int)ogConstants.CoinType.blitz)
        {
            return prefabs.coinTypeBlitz;
        }
        else if (id == (int)ogConstants.CoinType.comet)
        {
            return prefabs.coinTypeComet;
        }
        else if (id == (int)ogConstants.CoinType.portal)
        {
            return prefabs.coinTypeSidePortal;
        }
        else if (id == (int)ogConstants.CoinType.prize)
        {
            return prefabs.coinTypePrize;
        }
        else if (id == (int)ogConstants.CoinType.premium)
        {
            return prefabs.coinTypePremium;
        }
        else
        {
            return prefabs.coinTypeJoker;
        }
    }
}
