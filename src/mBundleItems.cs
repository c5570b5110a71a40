/*
 * An item type paired with an integer amount, with itemType defaulting to potion rather than none.
 */
using UnityEngine;

public class mBundleItems {
    public enum ItemType
    {
        none = 0,
        potion,
        bucks,
        spinToken,
        goldBars
    }

    public ItemType itemType = ItemType.potion;
    public int value;


    public mBundleItems()
    {
    }
}
