/*
 * click plays clickSound on the object's own AudioSource only when the "Sounds" pref is exactly
 * "True"; PlaGame starts play through the scene's UIManager.
 */
using UnityEngine;

public class ButtonClickActions : MonoBehaviour
{
    public AudioClip clickSound;

    public void click()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(clickSound);
        }
    }

    public void PlaGame()
    {
        FindObjectOfType<UIManager>().PlayGame();
    }
}
