/*
 * Drives a pointer body that is held at its start position and given a random negative spin every
 * second. FixedUpdate then applies a steady torque until the angle enters a forbidden arc. There a
 * backward swing is bounced back, and a forward swing resets the arrow to its starting angles and
 * stops it until the next kick.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{

    public float oppositeTorque;
    public Rigidbody2D wheel;
    public Vector2 limits;
    Vector3 initialPos;
    public float maxVel;
    Vector3 initialAngles;
    bool stop = true;

    void Start()
    {

        initialPos = transform.position;
        initialAngles = transform.eulerAngles;
        // Hit runs first after one second and then every second, whether or not the arrow has come
        // to rest.
        InvokeRepeating("Hit", 1f, 1f);
    }

    void Hit()
    {
        GetComponent<Rigidbody2D>().angularVelocity = -Random.Range(0.5f, 1f) * 100f;
        
        stop = false;
    }

    void LateUpdate()
    {
        // Resetting the position after each frame's physics leaves rotation as the only visible
        // motion.
        transform.position = initialPos;
    }


    void OnTriggerEnter2D(Collider2D other)
    {
    }

    void FixedUpdate()
    {
        if (!stop)
        {
        // Torque is withheld once the spin speed reaches maxVel, so it only pushes while the arrow
        // is slower than that.
        float relativeTorque = oppositeTorque * Time.deltaTime;
            if (Mathf.Abs(GetComponent<Rigidbody2D>().angularVelocity)>= maxVel)
            {
                relativeTorque = 0;
            }

            Vector3 currentAngle = transform.eulerAngles;

            // eulerAngles.z runs from 0 to 360, so the arc between limits.x and 360 - limits.y is
            // out of range; for example, limits (30, 30) catches angles between 30 and 330
            // degrees.
            if (currentAngle.z > limits.x)
            {
                if (transform.eulerAngles.z < 360 - limits.y)
                {
                    // A backward swing into the arc is bounced by flipping its sign; a forward
                    // swing into it ends the motion with a reset.
                    if (GetComponent<Rigidbody2D>().angularVelocity < 0)
                    {
                        GetComponent<Rigidbody2D>().angularVelocity *= -1;
                    }
                    else if (GetComponent<Rigidbody2D>().angularVelocity > 0)
                    {
                         GetComponent<Rigidbody2D>().angularVelocity = 0;
                         transform.eulerAngles = initialAngles;
                         stop = true;
                         return;
                    }
                }
            }

            GetComponent<Rigidbody2D>().AddTorque(relativeTorque);
        }
           
    }
}
