using UnityEngine;

public class Dyndanie : MonoBehaviour {


    /// <summary>
    /// power recovers 0.007 per frame up to 1. Each tap multiplies it by 0.3, so rapid taps push
    /// the ball more weakly.
    /// </summary>
    float power;
    Vector3 prev_acc;
    float shake_timer;
    public float deviation = 10.0f;


	// Use this for initialization
	void Start () {
        prev_acc = Input.acceleration;
        power = 1;
	}
	
	// Update is called once per frame
	void Update () {
       
        //be sure that power will always increase
        power += 0.007f;
        power = Mathf.Clamp(power, 0.0f, 1.0f);
        
        //shaking detect
        if( Input.acceleration.magnitude > 1.5f)
        {
            // Acceleration must stay above 1.5 for about four frames in a row. Any calmer frame
            // halves the timer.
            shake_timer += 0.1f;
        }
        else
        {
            shake_timer *= 0.5f;    
        }

        if (shake_timer >= 0.4f)
        {
            shake_timer = 0;
            Tap();
        }

	}

    public void Tap()
    {
        rigidbody.AddForce(Camera.mainCamera.transform.forward * power);
        power *= 0.3f;
    }
}
