/*
 * Gives an object hit points that ApplyDamage wears down, switching on one more fire object per
 * hit, and blows it up once when they reach zero. The Detonate coroutine waits damageDelay, then
 * shows the explosion effect, hides children named "Arrow" and plays the blast sound. It starts
 * DetectDestroyed, then damages and pushes everything within radius. DetectDestroyed polls until
 * the sound ends, then either destroys the object after releasing attached decals and arrows, or
 * resets it and returns it to AzuObjectPool, depending on objectPoolIndex. The detonated and
 * audioPlayed flags carry this sequence between the coroutines.
 */
using UnityEngine;
using System.Collections;

public class HeliDamageTake : MonoBehaviour {

    [Tooltip("When hit points of object are depleted, object will explode.")]
    public float hitPoints = 100.0f;
    /// <summary>
    /// Copied from hitPoints in Start so that ResetExplosiveObject can restore the Inspector value
    /// when a pooled object is reused.
    /// </summary>
    private float initialHitPoints =   100.0f;
    private WeaponEffects WeaponEffectsComponent;
    [Tooltip("Maximum damage dealt at center of explosion (damage decreases from center).")]
    public float explosionDamage = 200.0f;
    /// <summary>
    /// Falloff damage for the collider being handled in Detonate's loop; each collider overwrites
    /// it.
    /// </summary>
    float explosionDamageAmt;
    [Tooltip("Delay before this object applies explosion force and damage to other objects;.")]
    public float damageDelay = 0.2f;
    [Tooltip("Explosive physics force applied to objects in blast radius.")]
    public float blastForce = 15.0f;
    [Tooltip("Layers that will be hit by explosion.")]
    public LayerMask blastMask;
    [Tooltip("Layers that will block explosion blast.")]
    public LayerMask obstructionMask;
    [Tooltip("Radius of explosion.")]
    public float radius = 7.0f;
    Transform myTransform;
    private bool detonated = false;
    private bool audioPlayed = false;
    /// <summary>
    /// 0 means the object is destroyed after the blast; any other value is the pool slot it is
    /// recycled into.
    /// </summary>
    public int objectPoolIndex;
    ParticleEmitter childParticleEmitter;
    private AudioSource aSource;
    private Collider hitCollider;
    private Rigidbody hitRigidbody;

    public GameObject[] EnableFire;
    private bool isFireOn = false;

    void Start()
    {
        // Needs a main camera carrying CameraControl whose playerObj has FPSPlayer; the explosion
        // visual comes from that player's WeaponEffects.
        WeaponEffectsComponent = Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>().WeaponEffectsComponent;
        myTransform = transform;
        initialHitPoints = hitPoints;
        aSource = GetComponent<AudioSource>();
    }
    IEnumerator DetectDestroyed()
    {
        // Checks every 0.2 seconds. Detonate sets audioPlayed before starting this coroutine, so
        // the loop ends only after the blast sound has played out.
        while (true)
        {
            /*if particle blast completed then disable this one*/
            if (audioPlayed && !aSource.isPlaying)
            {
                if (objectPoolIndex == 0)
                {
                    // Decals parented to this object would be destroyed with it, so each decal's
                    // parent object is moved under the pool and switched off first.
                    FadeOutDecals[] FadeOutDecalsObject = this.gameObject.GetComponentsInChildren<FadeOutDecals>(true);
                    foreach (FadeOutDecals script in FadeOutDecalsObject)
                    {
                        script.parentObjTransform.parent = AzuObjectPool.instance.transform;
                        script.parentObj.SetActive(false);
                        script.gameObject.SetActive(false);
                    }

                    // Arrows stuck in the object are detached, given physics, tagged "Usable" and
                    // marked as falling, so they drop instead of vanishing with it.
                    ArrowObject[] Arrow = this.gameObject.GetComponentsInChildren<ArrowObject>(true);
                    foreach (ArrowObject _script in Arrow)
                    {
                        _script.transform.parent = null;
                        _script.myRigidbody.isKinematic = false;
                       
                        _script.myBoxCol.isTrigger = false;
                        _script.gameObject.tag = "Usable";
                        _script.falling = true;
                    }

                    Destroy(myTransform.gameObject);
                }
                else
                {                   
                    // Flags, hit points and the renderer are restored before recycling so that the
                    // next use can take damage and detonate again.
                    ResetExplosiveObject();
                    AzuObjectPool.instance.RecyclePooledObj(objectPoolIndex, myTransform.gameObject);
                }                                            
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    void ResetExplosiveObject()
    {
        detonated = false;
        audioPlayed = false;
        hitPoints = initialHitPoints;
        myTransform.GetComponent<MeshRenderer>().enabled = true;
    }
    IEnumerator Detonate()
    {
        // WaitForSeconds runs on scaled time, so slow motion lengthens this delay.
        yield return new WaitForSeconds(damageDelay);
        WeaponEffectsComponent.ExplosionEffect(myTransform.position);

        // Without the true argument, GetComponentsInChildren lists only active objects; each one
        // named "Arrow" is hidden at the moment of the blast.
        foreach(var arrow in this.gameObject.GetComponentsInChildren<Transform>())
        {
            if (arrow.gameObject.name.Equals("Arrow"))
            {
                arrow.gameObject.SetActive(false);
            }
        }
        // Pitch scales with Time.timeScale, so at a timeScale of 0.5 it falls between 0.375 and
        // 0.5 and slowed time sounds lower.
        aSource.pitch = Random.Range(0.75f * Time.timeScale, 1 * Time.timeScale);
        aSource.Play();
        audioPlayed = true;
        // Started before the damage pass, so the cleanup timing depends only on the sound.
        StartCoroutine(DetectDestroyed());
        // Detect blast effect areas.
        Collider[] hitColliders = Physics.OverlapSphere(myTransform.position, radius, blastMask);
        for (int i = 0; i < hitColliders.Length; ++i) {
            
            RaycastHit hit;

            // Don't detect self and check for obstructions.
            if (hitColliders[i].transform != myTransform && !Physics.Linecast(hitColliders[i].transform.position, myTransform.position, out hit, obstructionMask)) {

                hitCollider = hitColliders[i].GetComponent<Collider>();
            
                // Check for damagable objects.
                explosionDamageAmt = explosionDamage * Mathf.Clamp01(1 - ((myTransform.position - hitColliders[i].transform.position).magnitude / radius));
                // Damage falls off linearly with distance. With explosionDamage 200 and radius 7,
                // a target 3.5 away takes 200 × (1 − 0.5) = 100, and one at 7 or more takes 0.
                // Amounts under 1 skip the damage switch but not the push below.
                if (explosionDamageAmt >= 1)
                {
                // The hit object's layer decides which damage receiver is called; layers not
                // listed take no damage.
                switch (hitCollider.gameObject.layer)
                    {
                        case 13: // Player layer.
                            if (hitCollider.gameObject.GetComponent<CharacterDamage>())
                            {
                                hitCollider.gameObject.GetComponent<CharacterDamage>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true);

                            }
                            if (hitCollider.gameObject.GetComponent<LocationDamage>())
                            {
                                hitCollider.gameObject.GetComponent<LocationDamage>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true);
                            }
                            break;
                        case 0: // Default.
                   
                        // On the default layer, only the first component type found in this chain
                        // receives the damage.
                        if (hitCollider.gameObject.GetComponent<BreakableObject>())
                            {
                                hitCollider.gameObject.GetComponent<BreakableObject>().ApplyDamage(explosionDamageAmt);
                            }
                            else if (hitCollider.gameObject.GetComponent<ExplosiveObject>())
                            {
                                hitCollider.gameObject.GetComponent<ExplosiveObject>().ApplyDamage(explosionDamageAmt);
                            }
                            else if (hitCollider.gameObject.GetComponent<MineExplosion>())
                            {
                                hitCollider.gameObject.GetComponent<MineExplosion>().ApplyDamage(explosionDamageAmt);
                            }
                            else if (hitCollider.gameObject.GetComponent<AppleFall>())
                            {
                                hitCollider.gameObject.GetComponent<AppleFall>().ApplyDamage(explosionDamageAmt);
                            }
                            
                            break;
                        case 11: // Player controller layer.
                            if (hitCollider.gameObject.GetComponent<FPSPlayer>())
                            {
                                hitCollider.gameObject.GetComponent<FPSPlayer>().ApplyDamage(explosionDamageAmt);
                            }
                            break;                       
                        case 22: // CharacterHealth layer.
                            if (hitCollider.gameObject.GetComponent<RFPS_DamageManager>())
                            {
                                hitCollider.gameObject.GetComponent<RFPS_DamageManager>().ApplyDamage(explosionDamageAmt, Vector3.zero, myTransform.position, myTransform, false, true);
                            }
                            break;
                        case 26: // Limb trigger layer.
                            // Limb and head triggers take no damage; their rigidbodies are
                            // switched to dynamic with gravity so that the body part falls and is
                            // pushed below.
                            if (hitColliders[i].transform.GetComponent<Rigidbody>())
                            {
                                hitColliders[i].transform.GetComponent<Rigidbody>().isKinematic = false;
                                hitColliders[i].transform.GetComponent<Rigidbody>().useGravity = true;
                            }
                            break;
                        case 27: // Head trigger layer.
                            if (hitColliders[i].transform.GetComponent<Rigidbody>())
                            {
                                hitColliders[i].transform.GetComponent<Rigidbody>().isKinematic = false;
                                hitColliders[i].transform.GetComponent<Rigidbody>().useGravity = true;
                            }
                            break;
                    }
                }

                // Find hit object rigidbody
                if (hitColliders[i].transform.GetComponent<Rigidbody>())
                {
                    // Force is scaled by mass and applied as an impulse, so every rigidbody gets
                    // about the same change of speed whatever its mass. The upward modifier of 30
                    // lifts objects as they are pushed.
                    hitRigidbody = hitColliders[i].transform.GetComponent<Rigidbody>();

                    // Add explosion force.
                    hitRigidbody.AddExplosionForce(blastForce * hitRigidbody.mass, myTransform.position, radius, 30.0f,ForceMode.Impulse);


                }

            }
        }
    }
    /// <summary>
    /// The next EnableFire element to switch on; each hit advances it.
    /// </summary>
    int Index = 0;
    public void ApplyDamage(float damage)
    {
        hitPoints -= damage;
        // With three fire objects, the first three hits light elements 0, 1 and 2, and later hits
        // keep setting 2. EnableFire needs at least one entry.
        Index = Mathf.Clamp(Index, 0, (EnableFire.Length - 1));
        EnableFire[Index].SetActive(true);
        Index++;

        // detonated keeps damage taken after zero from starting Detonate a second time; hit points
        // keep falling below zero meanwhile.
        if (!detonated && hitPoints <= 0)
        {
            detonated = true;
            StartCoroutine(Detonate());
        }
    }

    /// <summary>
    /// Editor-only preview of the blast radius, drawn only while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // Draw a red sphere at the transform's position
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
