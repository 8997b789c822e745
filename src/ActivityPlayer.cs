/*
 * Holds one flag; Scenes hands the gameplay scene's instance to Store_AirStrike.
 */
using UnityEngine;

public class ActivityPlayer : MonoBehaviour
{
    public bool isStoreActive;
}
