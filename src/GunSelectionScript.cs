using System;
using UnityEngine;

/// <summary>
/// The gun pick before a mission: records it in Constants.gunIndex and tells the listeners.
/// </summary>
public class GunSelectionScript : MonoBehaviour
{
    public string[] guns;

    public event Action GunSelectionClicked;

    public void SelectGun(int index)
    {
        Constants.gunIndex = index;
        if (GunSelectionClicked != null)
        {
            GunSelectionClicked();
        }
    }
}
