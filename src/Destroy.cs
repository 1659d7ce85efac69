using UnityEngine;

/// <summary>
/// Player damage goes to the game manager's active player, not to the touched object.
/// </summary>
public class Destroy : MonoBehaviour {
    /// <summary>
    /// Spawned at the touched object's position for every hit, then removed two seconds later.
    /// </summary>
    public GameObject blastEffect;

    // Skript zum Zerstören des Radargegners bei Kontakt mit Spieler oder SubObj

    private void OnTriggerEnter(Collider other) {
        // if the destroyed was the player take damage
        if (other.gameObject.tag == "Player")
        {
            // give 250 damage to the player
            GameManager.instance.activePlayer.GetComponent<PlayerScript>().ReducePlayerHealth(250);
        } else if (other.gameObject.GetComponent<EnemyDamage>())
        {
            // give 110 damage to the enemy damage script; other objects take none
            other.gameObject.GetComponent<EnemyDamage>().ReduceEnemyHealth(110);
        }
        // instantiate a explosion effect
        GameObject explo = Instantiate(blastEffect, other.transform.position, Quaternion.identity);
        // destroy explosion after set timespan
        Destroy(explo, 2.0f);

    }
}
