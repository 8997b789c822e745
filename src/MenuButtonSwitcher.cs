/*
 * Turns the label black while the pointer is over the button and white when it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonSwitcher : MonoBehaviour {

    public Text theText;

    public void PointerEnter()
    {
        theText.color = Color.black;
    }

    public void PointerExit()
    {
        theText.color = Color.white;
    }
}
