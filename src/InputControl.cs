/*
 * Switches the active weapon in PlayerWeapons.weaponOrder by index and names the gun chosen in
 * GunSelectionScript through Constants.gunIndex. Both references are looked up once in Awake, so
 * both objects must exist by then.
 */
using UnityEngine;

/// <summary>
/// The player's weapons: the one in hand is active, the loaded ones are active too, removed ones are not.
/// </summary>
public class InputControl : MonoBehaviour
{
    private PlayerWeapons playerWeapons;
    private GunSelectionScript gunSelection;
    /// <summary>
    /// Starts at 0, matching the scene leaving only the first weapon active.
    /// </summary>
    private int currentWeapon;

    void Awake()
    {
        SetInitailReferences();
    }

    public void SetInitailReferences()
    {
        playerWeapons = FindObjectOfType<PlayerWeapons>();
        gunSelection = FindObjectOfType<GunSelectionScript>();
    }

    public string GetGunName()
    {
        return gunSelection.guns[Constants.gunIndex];
    }

    public void ChangeWeapon(int index)
    {
        // The old weapon is hidden before the index changes, which keeps a single weapon active.
        playerWeapons.weaponOrder[currentWeapon].SetActive(false);
        currentWeapon = index;
        playerWeapons.weaponOrder[currentWeapon].SetActive(true);
    }

    public void RemoveAllWeapons()
    {
        for (int i = 0; i < playerWeapons.weaponOrder.Length; i++)
        {
            playerWeapons.weaponOrder[i].SetActive(i == currentWeapon);
        }
    }

    public string GetNextGunNumber()
    {
        // Wraps around: with five weapons and currentWeapon 4, this gives weaponOrder[0]'s name.
        return playerWeapons.weaponOrder[(currentWeapon + 1) % playerWeapons.weaponOrder.Length].name;
    }
}
