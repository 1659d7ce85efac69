using UnityEngine;

public class EnemyDamage : MonoBehaviour
{
    // health
	public float health;

    // method to reduce the enemy health by the desired damage
    public void ReduceEnemyHealth(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            // Each hit at or below zero schedules its own check two seconds later.
            Invoke("CheckEnemy", 2);
        }
    }

    private void CheckEnemy()
    {
        // check if was a subobj to update its value
        GameManager.instance.checkSubObjUpdate();
        Destroy(gameObject);
    }
}
