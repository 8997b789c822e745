/*
 * On Awake, moves this object to a randomly chosen spawn point and copies that point's local
 * rotation; the int form of Random.Range never returns randomPoints.Length.
 */
using UnityEngine;
public class PlayerPositionSwitcher : MonoBehaviour {

    public Transform[] randomPoints;

    // Use this for initialization
    void Awake()
    {
        int randIndex = Random.Range(0, randomPoints.Length);
        transform.position = randomPoints[randIndex].position;
        transform.localEulerAngles = new Vector3(randomPoints[randIndex].localEulerAngles.x, randomPoints[randIndex].localEulerAngles.y, randomPoints[randIndex].localEulerAngles.z);
    }
}
