// Stand-in for the Realistic Car Controller plug-in (vehicle physics, which can't be had here):
// a car that the host drives by a throttle, its speed, its camera and its dashboard.
using UnityEngine;

public class RCC_Settings
{
    public enum ControllerType
    {
        Keyboard,
        Mobile
    }

    public static RCC_Settings Instance { get; } = new RCC_Settings();

    public ControllerType controllerType;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    const float acceleration = 25f;     // m/s each second, forward or braking.

    public bool canControl;
    public float speed;                 // km/h.
    public float throttle;              // The host's: the speed in km/h that the driver holds.

    // The engine pushes the car towards the throttle's speed only while it has control; the
    // body's drag works against it.
    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (canControl)
        {
            float change = Mathf.Clamp(throttle / 3.6f - rb.velocity.z, -acceleration * Time.deltaTime, acceleration * Time.deltaTime);
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z + change);
        }
    }

    void Update()
    {
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject player)
    {
        playerCar = player;
    }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 car;     // Whose speed the needles show.

    public void RCC_CarControllerV3_OnRCCSpawned(RCC_CarControllerV3 RCC)
    {
        car = RCC;
    }
}
