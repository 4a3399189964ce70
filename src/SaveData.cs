/*
 * Holds the player's saved progress (ad removal, level, coins, weapon lock flags and per-level
 * star scores) as a serializable class with a static shared instance.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class SaveData
{
    public static SaveData Instance;
    public bool RemoveAds = false;
    public int Level = 1;
    public int Coins = 0;
    /// <summary>
    /// Four entries, and only the first starts false.
    /// </summary>
    public bool[] WeaponsLock = { false, true, true, true };
    /// <summary>
    /// Room for 40 levels, each starting at 0.
    /// </summary>
    public float[] LevelsStars = new float[40];
    public string hashOfSaveData;

    public SaveData()
    {

    }

    /// <summary>
    /// Leaves hashOfSaveData null.
    /// </summary>
    public SaveData(bool ads, int level, int coins, bool[] weaponslock, float[] levelsStars)
    {
        RemoveAds = ads;
        Level = level;
        Coins = coins;
        // Keeps the caller's arrays themselves, not copies, so later changes to them show up here.
        WeaponsLock = weaponslock;
        LevelsStars = levelsStars;
    }
}
