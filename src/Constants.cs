/*
 * Holds static game state that persists across scenes: ad and navigation flags, player progress,
 * per-gun skin flags and stat and price tables, and mission counters.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    public static int removeAdsCheck = 0;

    public static bool storeFromMenu;
    public static bool missionFromStore;

    public static int xp;
    public static int playerLevel;

    /// <summary>
    /// Indexed by gunIndex, like the four-entry stat and price tables below.
    /// </summary>
    public static bool[] applySkin = new bool[4];

    public static int gunIndex;
    public static int clip;
    public static int[] clipValue = { 1, 2, 3, 4 };
    public static int damage;
    public static int[] damageValue = { 100, 200, 300, 400 };
    public static int range;
    public static int[] rangeValue = { 200, 300, 400, 500 };

    public static int[] inGameCashPrice = { 0, 100, 500, 1000 };
    public static float[] inAppPrice = { 0.00f, 1.99f, 2.99f, 3.99f };

    public static int currentMission;

    public static int targetEnemies;
}
