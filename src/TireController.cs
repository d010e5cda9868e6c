/*
 * Tracks whether this tire rests on a Floor or Wood collider and applies level effects through the
 * Player-tagged rigidbody found at Start. Touching Jump or JumpBack sets that body's velocity, and
 * leaving Wood makes the plank non-kinematic after 0.25 s. A Trap trigger plays the two flip
 * animations and swaps the trap's sprite. A Mine trigger starts a timed chain that swaps the
 * mine's sprite, raises its PointEffector2D force, spawns bombSplash, and then destroys both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TireController : MonoBehaviour
{
    [HideInInspector]
    public bool isOnGround;
   public Rigidbody2D rb;
    public float jumpHeight;
    public GameObject flipLeft;
    public GameObject flipRight;
    public GameObject chngeSprite;
    public float jumpSize;

   
    public GameObject bombSplash;
    GameObject bombSplashClone;
    // Use this for initialization
    void Start()
    {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        // Replaces any Inspector value with the rigidbody of an active object tagged Player.
        rb = go.GetComponent<Rigidbody2D>();

      
    }
    void Update()
    {
        


    }

    void OnCollisionEnter2D (Collision2D col)
    {

        if(col.gameObject.tag == "Jump")
        {
            rb.velocity = new Vector2(jumpSize * Time.deltaTime, jumpHeight * Time.deltaTime);
        }
        if(col.gameObject.tag == "JumpBack")
        {
            rb.velocity = new Vector2(-jumpSize * Time.deltaTime, jumpHeight * Time.deltaTime);
        }


    }
    void OnCollisionStay2D(Collision2D other)
    {
        if (other.transform.tag == "Floor")
            isOnGround = true;
        if (other.transform.tag == "Wood")
            isOnGround = true;



    }
    void OnCollisionExit2D(Collision2D other)
    {
        if (other.transform.tag == "Floor")
            isOnGround = false;
        if (other.transform.tag == "Wood")
        {
            isOnGround = false;
            StartCoroutine(WoodBreak(other.gameObject));
        }

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Trap")
        {
            flipLeft.GetComponent<Animation>().Play("FlipLeft");
            flipRight.GetComponent<Animation>().Play("FlipRight");

            col.gameObject.GetComponent<SpriteRenderer>().sprite = chngeSprite.GetComponent<SpriteRenderer>().sprite;

        }
        if (col.gameObject.tag == "Mine")
        {
            StartCoroutine(mineBlast(col.gameObject));
        }

    }

    /// <summary>
    /// Timing chain: the mine changes 0.15 s after the trigger, the splash is destroyed 0.5 s
    /// later, and the mine 0.1 s after that.
    /// </summary>
    IEnumerator mineBlast(GameObject mine)
    {
        yield return new WaitForSeconds(0.15f);

        mine.GetComponent<SpriteRenderer>().sprite = chngeSprite.GetComponent<SpriteRenderer>().sprite;
        mine.GetComponent<PointEffector2D>().forceMagnitude = 1000;

        //Instantiate

        bombSplashClone = Instantiate(bombSplash, mine.transform.position, mine.transform.rotation) as GameObject;

        StartCoroutine(BlastSplashDestroy(mine, bombSplashClone));
    }
    IEnumerator BlastSplashDestroy(GameObject mine, GameObject clone)
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(mine, 0.1f);
        Destroy(clone);
    }
    IEnumerator WoodBreak(GameObject wood)
    {
        yield return new WaitForSeconds(0.25f);

        wood.GetComponent<Rigidbody2D>().isKinematic = false;
    }
}
