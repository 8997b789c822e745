/*
 * setPopUp fills the title, message and button texts, then activates its own object, so the popup
 * appears already filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public Text title;
    public Text message;
    public Text button;

    public void setPopUp(string titleText, string messageText, string buttonText, string action)
    {
        title.text = titleText;
        message.text = messageText;
        button.text = buttonText;
        gameObject.SetActive(true);
    }
}
