using UnityEngine;

/// <summary>
/// Flies off the way its target faces; when the flight is over, every enemy within radius takes damage and the
/// strike removes itself.
/// </summary>
public class air_strike_movement : MonoBehaviour
{
    public float speed = 50f;
    public float flightTime = 2f;
    public float radius = 40f;
    public int damage = 100;

    private Vector3 direction;
    private float flown;
    private bool flying;

    public void StartAirStrike(Transform target)
    {
        direction = target.forward;
        flying = true;
    }

    void Update()
    {
        if (!flying)
        {
            return;
        }
        transform.position = transform.position + direction * (speed * Time.deltaTime);
        flown += Time.deltaTime;
        if (flown >= flightTime)
        {
            flying = false;
            foreach (EnemyHandler enemy in FindObjectsOfType<EnemyHandler>())
            {
                if (Vector3.Distance(enemy.transform.position, transform.position) <= radius)
                {
                    enemy.TakeDamage(damage);
                }
            }
            Destroy(gameObject);
        }
    }
}
