/*
 * Shared economy tables: general and wheel settings, upgrade definitions keyed by string, wheel
 * slots, levels, research speedups, per-theme prize values and quest cards. Every table starts
 * empty and is a public static, so any code can fill or read it and all callers see the same data.
 */
using UnityEngine;
using System.Collections.Generic;

public static class gEconomy {
    public static mGeneralSettings generalSettings = new mGeneralSettings();

    //Upgrades.
    public static Dictionary<string, mUpgradeChip> upgradesChip = new Dictionary<string, mUpgradeChip>();
    public static Dictionary<string, mUpgradeKarma> upgradesKarma = new Dictionary<string, mUpgradeKarma>();
    public static Dictionary<string, mUpgradeSpecial> upgradesSpecial = new Dictionary<string, mUpgradeSpecial>();

    //Wheel.
    public static mWheelSettings wheelSettings = new mWheelSettings();
    /// <summary>
    /// The standard and mega wheels keep separate slot tables, both keyed by int.
    /// </summary>
    public static Dictionary<int, mWheelSlot> standardWheelSlots = new Dictionary<int, mWheelSlot>();
    public static Dictionary<int, mWheelSlot> megaWheelSlots = new Dictionary<int, mWheelSlot>();

    //Common.
    public static Dictionary<int, mLevel> levels = new Dictionary<int, mLevel>();
    public static Dictionary<int, mResearchSpeedup> researchSpeedups = new Dictionary<int, mResearchSpeedup>();
    /// <summary>
    /// Prize values are split by theme, with one string-keyed table for Ocean and one for Jungle.
    /// </summary>
    public static Dictionary<string, mPrizeValues> prizeValuesOcean = new Dictionary<string, mPrizeValues>();
    public static Dictionary<string, mPrizeValues> prizeValuesJungle = new Dictionary<string, mPrizeValues>();
    public static Dictionary<int, mQuestCard> questCardsList = new Dictionary<int, mQuestCard>();
}
