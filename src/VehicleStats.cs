/*
 * Holds per-vehicle prices, stat values and upgrade permission that VehicleSelection reads.
 */
using UnityEngine;

public class VehicleStats : MonoBehaviour {

    public int pointsPrice;
    public float in_App_Price;
    public float acceleration;
    public float damage;
    public float grip;
    public bool canUpgrade;

}
