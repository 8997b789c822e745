/*
 * Names the eight kinds of reward as an enum.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum RewardType
{
    /// <summary>
    /// Implicit values run from Cash as 0 to Skin as 7.
    /// </summary>
    Cash, Gold, Coins, Grenades, Clip, Damage, Range, Skin
}
