/*
 * Plays the objective, hint and click clips as one-shots on a single shared source, so they can
 * overlap without cutting each other off.
 */
using UnityEngine;

public class SoundsGame : MonoBehaviour
{
    public AudioSource oneshotSource;
    public AudioClip objectiveSound;
    public AudioClip hintSound;
    public AudioClip buttonClickSound;

    public void PlayObjectiveSound()
    {
        oneshotSource.PlayOneShot(objectiveSound);
    }

    public void PlayHintSound()
    {
        oneshotSource.PlayOneShot(hintSound);
    }

    public void PlayButtonClickSound()
    {
        oneshotSource.PlayOneShot(buttonClickSound);
    }
}
