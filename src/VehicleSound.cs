/*
 * Maps a Rigidbody's speed to an AudioSource's pitch every frame and switches that source on or
 * off from GameManager settings.
 */
using UnityEngine;

public class VehicleSound : MonoBehaviour {

    public Rigidbody rb;

    public float minPitch;
    public float maxPitch;
    public float minVelocity;
    public float maxVelocity;

    AudioSource myAudio;
	
	void Start () {
        myAudio = GetComponent<AudioSource>();
	}
	
	void Update () {

        if(GameManager.instance.GetComponent<UIManager>().enableAudio)
        {
            if (GameManager.instance.carAudio)
            {
                this.GetComponent<AudioSource>().enabled = true;
            }
            else
            {
                this.GetComponent<AudioSource>().enabled = false;
            }
        }



        // Linear and unclamped: with pitch 0.5 to 2 over speeds 0 to 30, speed 15 gives 1.25, and
        // faster speeds exceed maxPitch.
        myAudio.pitch = minPitch + ((rb.velocity.magnitude - minVelocity) * (maxPitch - minPitch) / (maxVelocity - minVelocity));
	
	}
}
