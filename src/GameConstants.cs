using UnityEngine;

/// <summary>
/// Player progress kept in PlayerPrefs: the daily mission state and the contracts count.
/// </summary>
public class GameConstants
{
    public static string getDailyMission()
    {
        return PlayerPrefs.GetString("DailyMission", "NotDone");
    }

    public static void setDailyMission(string state)
    {
        PlayerPrefs.SetString("DailyMission", state);
    }

    public static int getGameContracts()
    {
        return PlayerPrefs.GetInt("GameContracts");
    }
}
