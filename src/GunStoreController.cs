/*
 * Keeps a fixed weapon table and answers lookups by gun name through the instance set last in
 * Awake. Each stat getter finds the row whose GunName equals the name, while owned play time and
 * grenade count come from PlayerPrefs instead of the table. OpenRewardVideoCallBack passes the
 * reward on to the gun store UI.
 */
using System;
using UnityEngine;

/// <summary>
/// The weapon table of the stores: stats in percent, price in cash, play time bought per purchase in seconds,
/// and the play time and grenades the player owns, saved in PlayerPrefs.
/// </summary>
public class GunStoreController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one controller wakes, the last one wins.
    /// </summary>
    public static GunStoreController Instance;

    public int GrenadeCount = 2;

    public GunStats[] AllGunsStat =
    {
        new GunStats { GunName = "Rifle M20", FireRate = 40, Damage = 60, Capacity = 30, Range = 70, CashToBuy = 100, Time = 600 },
        new GunStats { GunName = "ShotGun", FireRate = 30, Damage = 90, Capacity = 20, Range = 20, CashToBuy = 300, Time = 600 },
        new GunStats { GunName = "MP5", FireRate = 90, Damage = 40, Capacity = 60, Range = 40, CashToBuy = 400, Time = 900 },
        new GunStats { GunName = "M4", FireRate = 80, Damage = 60, Capacity = 60, Range = 60, CashToBuy = 500, Time = 900 },
        new GunStats { GunName = "AK47", FireRate = 70, Damage = 70, Capacity = 60, Range = 60, CashToBuy = 600, Time = 1200 },
        new GunStats { GunName = "Grenade", FireRate = 0, Damage = 100, Capacity = 10, Range = 10, CashToBuy = 200, Time = 0 }
    };

    [Serializable]
    public class GunStats
    {
        public string GunName;
        public float FireRate, Damage, Capacity, Range;
        public int CashToBuy, Time;
    }

    void Awake()
    {
        Instance = this;
    }

    GunStats Get(string gunName)
    {
        // Array.Find gives null for a name not in the table, so every getter below throws
        // NullReferenceException for it; for example, "m4" misses "M4".
        return Array.Find(AllGunsStat, g => g.GunName.Equals(gunName));
    }

    public float GetGunFireRate(string gunName) { return Get(gunName).FireRate; }
    public float GetGunDamage(string gunName) { return Get(gunName).Damage; }
    public float GetGunCapcity(string gunName) { return Get(gunName).Capacity; }
    public float GetGunRange(string gunName) { return Get(gunName).Range; }
    public int GetTotalCashToBuy(string gunName) { return Get(gunName).CashToBuy; }
    public int GetTotalTime(string gunName) { return Get(gunName).Time; }
    /// <summary>
    /// The Grenade row's price, 200 in the table as given.
    /// </summary>
    public int CashToBuyGrenade { get { return GetTotalCashToBuy("Grenade"); } }

    public float GetGunTime(string gunName)
    {
        // Seconds are kept under the gun name plus "_Time", for example "MP5_Time"; PlayerPrefs
        // gives 0 if that key was never saved.
        return PlayerPrefs.GetFloat(gunName + "_Time");
    }

    public int GetGrenadeCount()
    {
        // Comes from PlayerPrefs, 0 until saved, and not from the GrenadeCount field.
        return PlayerPrefs.GetInt("GrenadeCount");
    }

    public void OpenRewardVideoCallBack()
    {
        FindObjectOfType<GunStoreUICnotroller>().OpenEarnedCash();
    }
}
