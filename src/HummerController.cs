/*
 * Moves a vehicle along an SWS spline, starting 8 seconds after Start. GetDamageIncreaseSpeed
 * raises its speed to 12, and GameOver reports the player's death through the level manager.
 * EnableFireObjects shows its fire particles and, the first time only, reports the kill and stops
 * the vehicle.
 */
using UnityEngine;
using melnera;
public class HummerController : MonoBehaviour {

    public ParticleSystem[] AllParticleSystem;
    public uh_LevelManager ref_LevelManager;
    public SWS.splineMove ref_SplineMove;
    private bool isNotDead = true;


    public void GetDamageIncreaseSpeed()
    {
        ref_SplineMove.ChangeSpeed(12);
    }
    public void GameOver()
    {

        ref_LevelManager.ref_GamePlayController.PlayerDead();
    }
    // Use this for initialization
    void Start () {
        if (ref_LevelManager == null)
        {
            ref_LevelManager = FindObjectOfType<uh_LevelManager>();
        }
        ref_SplineMove = GetComponent<SWS.splineMove>();
        Invoke("StartMove", 8);
	}
    public void StartMove()
    {
        ref_SplineMove.StartMove();
    }
    public void EnableFireObjects()
    {
        foreach (ParticleSystem _allParticleSystem in AllParticleSystem)
        {
            _allParticleSystem.gameObject.SetActive(true);
        }
        // isNotDead makes later calls only re-show the particles, so the kill is counted once.
        if (isNotDead)
        {
            ref_LevelManager.EnemyDie();
            isNotDead = false;
            ref_SplineMove.Stop();
        }
    }
    public void DisableThis()
    {
        foreach (ParticleSystem _allParticleSystem in AllParticleSystem)
        {
            _allParticleSystem.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);
    }



}
