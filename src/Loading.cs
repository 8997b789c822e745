/*
 * Loads the named scene; SceneManager.LoadScene switches scenes at the next frame, not within this
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public void levelName(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
