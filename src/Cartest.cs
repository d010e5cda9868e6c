/*
 * Drives a 2D car body. Update records the last moment either tire reports ground contact.
 * FixedUpdate caps the rigidbody's speed, then uses that moment to choose between touch pushing
 * while grounded or just airborne, and tilt rotation once airborne for longer than timeOffset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class carTest : MonoBehaviour
{
    public float power;
    public Vector2 curspeed;
    public float maxspeed = 5f;
    public Rigidbody2D rb;
    bool isRight;
    bool isLeft;
    public GameObject frontTire;
    public GameObject rearTire;
    private bool isFrontTireOnGround;
    private bool isRearTireOnGround;
    float timeSinceInTheair;
    public float timeOffset;
    public float gyroSpeedz;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
     
       



        isFrontTireOnGround = frontTire.GetComponent<TireController>().isOnGround;
        isRearTireOnGround = rearTire.GetComponent<TireController>().isOnGround;
        // timeSinceInTheair holds the last time a tire touched ground, not a duration; it stops
        // advancing once both tires are off.
        if (isFrontTireOnGround == true || isRearTireOnGround == true)
        {
            timeSinceInTheair = Time.time;
        }
    }

    void FixedUpdate()
    {
        curspeed = rb.velocity;
        // Rescales the velocity to maxspeed and keeps its direction, e.g. (6,8) with maxspeed 5
        // becomes (3,4).
        if (curspeed.magnitude > maxspeed)
        {
            curspeed = curspeed.normalized;
            curspeed *= maxspeed;
            rb.velocity = curspeed;
        }

        // The two blocks are exact complements, so each physics step takes one of them.
        if (timeSinceInTheair + timeOffset > Time.time)
        {
            if (Input.touchCount > 0)
            {
                var t = Input.touches[0];

                // Only the first touch counts, and a touch exactly on the screen midline pushes
                // neither way.
                if (isLeft == true || t.position.x < Screen.width / 2)
                {
                    rb.AddForce(transform.right * -power);

                }
                if (isRight == true || t.position.x > Screen.width / 2)
                {
                    rb.AddForce(transform.right * power);

                }
            }
        }
        if (timeSinceInTheair + timeOffset <= Time.time)
        {

            float tilt = Input.acceleration.x;

            // Tilt beyond ±0.20 turns the body at gyroSpeedz degrees per second; positive tilt
            // turns clockwise.
            if (tilt > 0.20)
            {
                rb.MoveRotation(rb.rotation - gyroSpeedz * Time.fixedDeltaTime);

            }

            if (tilt < -0.20)
            {

                rb.MoveRotation(rb.rotation + gyroSpeedz * Time.fixedDeltaTime);

            }

        }
    }


}
