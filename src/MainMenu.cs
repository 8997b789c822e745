/*
 * LoadAllWeapon activates every weapon of the first PlayerWeapons found, so all of them show at
 * once.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public bool isStoreActive;

    public void LoadAllWeapon()
    {
        foreach (GameObject weapon in FindObjectOfType<PlayerWeapons>().weaponOrder)
        {
            weapon.SetActive(true);
        }
    }
}
