using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public bool isTimerOn = false;
    /// <summary>
    /// Slow motion: time runs at slowDownFactor, then comes back to normal over slowDownLenght real seconds.
    /// </summary>
    public float slowDownFactor = 0.05f;
    public float slowDownLenght = 2f;
	// Update is called once per frame
	void Update ()
    {
        if (isTimerOn)
        {
            Time.timeScale = Mathf.Clamp(Time.timeScale + Time.unscaledDeltaTime / slowDownLenght, 0f, 1f);
            isTimerOn = Time.timeScale < 1f;
        }
    }
    public void DoSlowMotion()
    {
        Time.timeScale = slowDownFactor;
        isTimerOn = true;
    }
}
