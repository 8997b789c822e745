using UnityEngine;

public class Level : MonoBehaviour
{
    public static bool truckReached;

    /// <summary>
    /// A target mission is cleared when all its EnemyActive enemies are down.
    /// </summary>
    public bool isTargetMission;
}
