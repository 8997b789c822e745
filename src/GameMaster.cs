using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the mission chosen in the menu: only that level is active, and the mission ends in game over or level
/// complete.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static GameMaster Instance;

    public GameObject playerObj;
    public SoundsGame gameplaySounds;
    public ObjectiveManager objectiveManager;
    public Objectives objectives;
    public GameObject[] levels;

    public GameObject gameOverPanel;
    public Text gameOverText;
    public GameObject levelCompletePanel;

    private bool levelCompleted;

    void Awake()
    {
        Instance = this;
        Level.truckReached = false;
        Constants.currentMission = PlayerPrefs.GetInt(SeriesKey("_Level")) - 1;
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(i == Constants.currentMission);
        }
        Constants.targetEnemies = 0;
        foreach (EnemyHandler enemy in FindObjectsOfType<EnemyHandler>())
        {
            if (enemy.enemyType == EnemyHandler.EnemyType.EnemyActive)
            {
                Constants.targetEnemies++;
            }
        }
    }

    static string SeriesKey(string key)
    {
        return PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + key;
    }

    public void GameOver(string message)
    {
        gameOverText.text = message;
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// Pays the reward the menu saved and, when the level played was the highest unlocked, unlocks the next one.
    /// </summary>
    public void LevelComplete()
    {
        if (levelCompleted)
        {
            return;
        }
        levelCompleted = true;
        levelCompletePanel.SetActive(true);
        objectives.ObjectiveCompleted();
        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + PlayerPrefs.GetInt("CashReward"));
        int played = PlayerPrefs.GetInt(SeriesKey("_Level"));
        if (played == PlayerPrefs.GetInt(SeriesKey("_LevelComp")) - 1)
        {
            PlayerPrefs.SetInt(SeriesKey("_LevelComp"), played + 2);
        }
        if (PlayerPrefs.GetString("GPSeries") == "Daily")
        {
            GameConstants.setDailyMission("Done");
            PlayerPrefs.SetString("DailyMissionTime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 86400f);
        }
    }
}
