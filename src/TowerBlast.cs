/*
 * SetInitialReferences hides Towers and shows this object. EnableFireObjects shows the particles
 * and schedules DisableThis for 5 seconds later, cancelling any earlier schedule so that repeated
 * calls restart the count. DisableThis hides only the particles.
 */
using UnityEngine;

public class TowerBlast : MonoBehaviour {

    public ParticleSystem[] AllParticleSystem;
    public GameObject Towers;
    public void SetInitialReferences()
    {
        Towers.SetActive(false);
        this.gameObject.SetActive(true);
    }
    public void EnableFireObjects()
    {
        foreach(ParticleSystem _allParticleSystem in AllParticleSystem)
        {            
            _allParticleSystem.gameObject.SetActive(true);
        }
        CancelInvoke("DisableThis");
        Invoke("DisableThis",5f);
    }
    public void DisableThis()
    {
        foreach (ParticleSystem _allParticleSystem in AllParticleSystem)
        {
            _allParticleSystem.gameObject.SetActive(false);
        }
    }
}
