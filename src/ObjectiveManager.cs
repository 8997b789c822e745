/*
 * Asset holding the icons for objectives, hints and completion, plus one objective entry per
 * mission.
 */
using System.Collections.Generic;
using UnityEngine;

// Game Objective Manager

[System.Serializable]
[CreateAssetMenu(fileName = "GameObjectives", menuName = "Objective Manager", order = 0)]
public class ObjectiveManager : ScriptableObject
{
    public Sprite              completedIcon;
    public Sprite              objectiveIcon;
    public Sprite              hintIcon;

    /// <summary>
    /// Entry order must follow mission numbers, because readers index it by
    /// Constants.currentMission.
    /// </summary>
    [Header("Objectives")]
    [Space]
    public List<ObjectiveData>    objectives;
}
