/*
 * Loads the season, series and level tree from the GameData JSON text into AllSeason when the
 * object wakes. JsonUtility only fills classes marked Serializable, which is why the nested
 * classes carry it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level table: seasons, their series and levels, read from Resources/GameData.
/// </summary>
public class GameDataReader : MonoBehaviour
{
    public List<Season> AllSeason;

    void Awake()
    {
        // FromJsonOverwrite writes only keys that match field names exactly and leaves other
        // fields as they were; a missing resource makes .text throw.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("GameData").text, this);
    }

    [Serializable]
    public class Season
    {
        public string Name;
        public List<Series> listOfSeries;
    }

    [Serializable]
    public class Series
    {
        public string Name;
        public List<LevelData> listOfLevels;
    }

    [Serializable]
    public class LevelData
    {
        public int levelNo;
        public string Objective;
        public float LevelTime;
        public int CashReward;
        public int GoldReward;
        public int Xp;
        public string Gun;
        public string GunType;
        public string MainTarget;
        public int Chiefs;
        public int Commandors;
        public int Rangers;
        public int Soldiers;
    }
}
