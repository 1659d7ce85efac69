using UnityEngine;

/// <summary>
/// Per-level data read by GameManager and UIManager. levelTime is the number of seconds given to
/// Timer, and levelPoints is added to "Coins" on a win.
/// </summary>
public class LevelStats : MonoBehaviour {

 
    public Transform startingPos;                               // Holds the player starting position.

    public GameObject[] levelObjectives;                        // Holds all the objectives of a level even if there are childrens.

    public string levelInstructions;                            // Instructions For each level.

    public float levelTime;                                     // Alloted level time to each level.

    public int levelPoints;                                     // Coins to be earned after complting level.
}
