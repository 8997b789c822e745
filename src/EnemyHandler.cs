/*
 * Drives one enemy or bystander in a mission. Its type decides which animation, aiming and timed
 * loss are set up on enable. SetAlert scares civilians and targets and makes underlings and guards
 * fire, after which Update keeps shooters facing enemyTarget. Damage goes through TakeDamage to
 * Dead, which spawns a ragdoll and may alert every enemy. Dead then updates the shared Constants
 * counter and can win or lose the mission through GameMaster before destroying the object.
 */
using UnityEngine;

public class EnemyHandler : MonoBehaviour
{
    public enum EnemyType
    {
        UnderlingIdle,
        EnemyActive,
        Target,
        NonTargetEnemy,
        NPC,
        Guard,
        TargetSniper
    }

    /// <summary>
    /// Starting health; a single hit of 100 or more kills at this default.
    /// </summary>
    public int health = 100;

    public Transform enemyTarget;

    public EnemyType    enemyType;

    public bool isGameOverOnKill;

    public bool isTarget;

    public int animId;
    public Animator anim;

    public bool alert;
    public bool alertOthers;

    public bool indicate;

    public GameObject ragdoll;

    public AudioClip sniperShot;
    
    void OnEnable()
    {
        if(Greyman.OffScreenIndicator.instance && indicate)
        {
            Greyman.OffScreenIndicator.instance.AddIndicator(transform, 0);
        }

        // These types only pass animId to the animator's AnimId parameter.
        if(enemyType == EnemyType.Target || enemyType == EnemyType.NonTargetEnemy || enemyType == EnemyType.NPC || enemyType == EnemyType.Guard || enemyType == EnemyType.TargetSniper)
        {
            anim.SetFloat("AnimId", animId);
        }

        // An active enemy with shoot set opens fire as soon as it is enabled; otherwise it just
        // gets its animation id.
        if(enemyType == EnemyType.EnemyActive)
        {
            if(shoot)
            {
                Shoot();
            }else
            {
                anim.SetFloat("AnimId", animId);
            }
        }

        // Underlings and guards aim at GameMaster's player object, which must already exist when
        // they are enabled.
        if(enemyType == EnemyType.UnderlingIdle || enemyType == EnemyType.Guard)
        {
            enemyTarget = GameMaster.Instance.playerObj.transform;
        }

        // A sniper target ends the mission 20 seconds after enable, so the player must kill it
        // within that window.
        if(enemyType == EnemyType.TargetSniper)
        {
            Invoke("PlayerKill", 20f);
        }
    }
	private bool canWalk;
    private bool walking;

    public bool shoot;
	private bool shooting;

    private float walkTime;

	private int currentPoint;

    /// <summary>
    /// While shooting, the whole transform turns to face enemyTarget every frame; shooting is never
    /// cleared in this class, so this lasts until the object is destroyed.
    /// </summary>
    private void Update()
    {
		if(shooting)
		{
			transform.LookAt(enemyTarget);
		}
    }

    private void PlayerKill()
    {
        GameMaster.Instance.gameplaySounds.oneshotSource.PlayOneShot(sniperShot);
        GameMaster.Instance.GameOver("Take Out The Sniper Before He Takes His Shot");
    }

    /// <summary>
    /// Dead calls this on every enemy. Only NPC, Target, UnderlingIdle and Guard react;
    /// EnemyActive, NonTargetEnemy and TargetSniper ignore it.
    /// </summary>
    public void SetAlert()
    {
        if(enemyType == EnemyType.NPC || enemyType == EnemyType.Target)
        {
            anim.SetBool("Scared", true);

            // A target moving on a spline path is halted there.
            if(enemyType == EnemyType.Target && GetComponent<SWS.splineMove>())
            {
                print("target scared");
                GetComponent<SWS.splineMove>().Stop();
            }
        }

        if(enemyType == EnemyType.UnderlingIdle || enemyType == EnemyType.Guard)
        {
            // Guards on a path halt before firing; underlings fire where they stand.
            if(enemyType == EnemyType.Guard && GetComponent<SWS.splineMove>())
            {
                print("Guard stopping for firing");
                GetComponent<SWS.splineMove>().Stop();
            }

            alert = true;
            Shoot();
        }
    }

    /// <summary>
    /// Sets the Fire animator flag and turns on the per-frame facing in Update.
    /// </summary>
    void Shoot()
    {
        print(gameObject.name + "shooting");
        shooting = true;
        anim.SetBool("Fire", true);
    }
	/// <summary>
	/// Damage at or past zero health kills the enemy; health is not clamped. Hits on an enemy already
	/// dead, before its Destroy takes effect, are ignored.
	/// </summary>
	public void TakeDamage(int damage)
	{
		if (health <= 0)
		{
			return;
		}
		health -= damage;
		if (health <= 0)
		{
			Dead();
		}
		
	}
	/// <summary>
	/// The ragdoll is spawned at the current pose before the object is destroyed at the end.
	/// </summary>
	void Dead()
	{
        Instantiate(ragdoll, transform.position, transform.rotation);

        // The search runs while this enemy still exists, so it receives SetAlert too.
        if (alertOthers)
        {
            EnemyHandler[] enemies = GameObject.FindObjectsOfType<EnemyHandler>();

            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].SetAlert();
            }
        }
        // Only EnemyActive deaths lower the shared counter that the check below reads.
        if(enemyType == EnemyType.EnemyActive)
        {
            Constants.targetEnemies--;
        }
		if (enemyType == EnemyType.Target || enemyType == EnemyType.TargetSniper)
        {
            GameMaster.Instance.LevelComplete();
        }
        // Killing an enemy marked isGameOverOnKill loses the mission.
        if(isGameOverOnKill)
        {
            GameMaster.Instance.GameOver("You Hit The Wrong Target. Study The Hints And Hit The Correct Target.");
        }
        print("Enemy killed");
        if(Greyman.OffScreenIndicator.instance && indicate)
        {
            Greyman.OffScreenIndicator.instance.RemoveIndicator(transform);
        }

        // On a target mission the level is won once the counter reaches zero, unless
        // Level.truckReached is set. For example, with targetEnemies at 3, the third EnemyActive
        // death leaves 0 and completes the level.
        if(Constants.targetEnemies <= 0 && !Level.truckReached && GameMaster.Instance.levels[Constants.currentMission].GetComponent<Level>().isTargetMission)
        {
            print("target mission clear");
            GameMaster.Instance.LevelComplete();
        }

		Destroy(gameObject);
	}

    /// <summary>
    /// Set while a smoking animation is pending, so repeat calls are ignored until Wait runs.
    /// </summary>
    bool once;
    /// <summary>
    /// Fires the Smoking trigger at most once per period; Wait clears the flag and resets the
    /// trigger after wait seconds.
    /// </summary>
    public void SomkeHere(float wait)
    {
        if (!once)
        {
            once = true;
            anim.SetTrigger("Smoking");
            Invoke("Wait", wait);
        }
       
    }

    void Wait()
    {
        once = false;
        anim.ResetTrigger("Smoking");
    }
}
