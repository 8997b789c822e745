using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public bool isTimerOn = false;
    /// <summary>
    /// Fields meant for slow motion; nothing in this class reads them.
    /// </summary>
    public float slowDownFactor = 0.05f;
    public float slowDownLenght = 2f;
	// Update is called once per frame
	void Update ()
    {
       
    }
    public void DoSlowMotion()
    {
    }
}
