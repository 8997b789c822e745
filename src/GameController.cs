using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu canvas: the popup prefab, the cash label and the menu panels OpenMenu shows by name.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject popup;
    public Text cashTxt;
    public GameObject[] menus;

    public void OpenMenu(string name)
    {
        foreach (GameObject menu in menus)
        {
            if (menu.name.Equals(name))
            {
                menu.SetActive(true);
            }
        }
    }
}
