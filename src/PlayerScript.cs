/*
 * Reads the car's speed every frame and applies collision damage. Hitting an object tagged Enemy
 * above speed 50 damages the enemy, damages the player by a third of that amount, and pushes the
 * hit body away. Damage scales with a speed-band multiplier and the armor multiplier GameManager
 * sets, and health at or below zero reports a loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour {

     public int speed;

     public float health;

     public Text speedTxt;

     public float damageMultiplier;                          // Used to cal Player Damage Based on Speed. Max 200 kmph

     public float armorMultiplier;                           // Used to cal Player Culculate Damage. 1/armorMul

     public float enemyDamage;                               // Damage Calculation for Enemy.

     float explosiveForce;                            

    void Update()
    {
        GetCarSpeed();
    }

    void GetCarSpeed()
    {
        // The cast truncates, so a speed of 50.9 becomes 50 and still counts as too slow to deal
        // damage.
        speed = (int)GetComponent<RCC_CarControllerV3>().speed;
        speedTxt.text = "SPEED: " +speed.ToString();
    }

    // For Static Collider.
    void OnCollisionEnter(Collision other)
    {
        // This runs before the tag check, so every collision recomputes the multipliers and
        // explosion force from the current speed.
        SetEnemyDamage_Multiplier();

        if(other.gameObject.tag == "Enemy" && speed > 50)
        {
            other.gameObject.GetComponent<EnemyDamage>().ReduceEnemyHealth( enemyDamage );
            // Example: speed 120 gives multiplier 0.35, so with armor multiplier 1.3 the enemy
            // takes 54.6 and the player 18.2. An armor multiplier of 0 makes both zero.
            ReducePlayerHealth( ( speed * damageMultiplier * armorMultiplier)/3 );
            if(other.collider.tag != "Road")
            {
                // Uses radius 50, upwards modifier 2 and an impulse; the hit collider must carry a
                // Rigidbody.
                other.collider.GetComponent<Rigidbody>().AddExplosionForce( explosiveForce, transform.position, 50f, 2f, ForceMode.Impulse ); // Defaul upwardsModifier -> custom now.
            }
        }
    }

    public void ReducePlayerHealth(float damage)
    {
        health -= damage;
     // Any reduction that leaves health at or below zero reports a loss, including every later
     // hit.
     if( health <= 0 )
         GameManager.instance.GameLose();
    }

    void SetEnemyDamage_Multiplier()
    {
        // Update damage Multiplier when MaxSpeed Increases.
        if( speed >= 51  &&  speed <= 100)
        {
            // Speeds below 51 or above 300 match no band and keep the previous multiplier.
            damageMultiplier = 0.25f;
        }
        else if( speed >= 101 && speed <= 150  )
        {
            damageMultiplier = 0.35f;
        }
        else if( speed >= 151 && speed <= 200  )
        {
            damageMultiplier = 0.40f;
        }
        else if( speed >= 201 && speed <= 300  )
        {
            damageMultiplier = 0.5f;
        }

        enemyDamage = speed * damageMultiplier * armorMultiplier;

        // A higher armor level pushes hit objects harder, from 4000 at level 0 to 20000 at level
        // 3; other values keep the last force.
        if(GameManager.instance.armorLevel == 0)
        {
            explosiveForce = 4000f;
        }
        else if(GameManager.instance.armorLevel == 1)
        {
            explosiveForce = 8000f;
        }
        else if(GameManager.instance.armorLevel == 2)
        {
            explosiveForce = 15000f;
        }
        else if(GameManager.instance.armorLevel == 3)
        {
             explosiveForce = 20000f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "StartPoint")
        {
            // Turning off the trigger's collider keeps a second pass from restarting the
            // countdown; updateOnce is set so that the following UpdateObjective moves past the
            // first objective.
            other.GetComponent<BoxCollider>().enabled = false;

            GameManager.instance.StartDrag();  
            GameManager.instance.updateOnce = true;
            GameManager.instance.UpdateObjective();
        }
    }

}
