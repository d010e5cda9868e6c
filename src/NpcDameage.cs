/*
 * Moves an NPC sideways at speed units per second and reverses it and flips its sprite when it
 * enters an NpcWaypoint trigger. When it touches a Player, it spawns bloodSplash at the player's
 * position and deactivates itself.
 */
using UnityEngine;



public class NpcDameage : MonoBehaviour
{
    public GameObject bloodSplash;
   GameObject clone;
    public Transform target;
    public float speed;
    public Renderer rend;


    // Use this for initialization
    void Start()
    {

        rend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Translate works in local space by default, so a negative speed moves the object toward
        // its own left.
        transform.Translate(Vector2.right * speed * Time.deltaTime);


    }

    void OnTriggerEnter2D(Collider2D col)
    {


        if (col.gameObject.tag == "Player")
        {
            Transform player = col.gameObject.transform;
        

            clone = Instantiate(bloodSplash, player.position, player.rotation) as GameObject;
            Invoke("particlesFalse", 0.5f);
            gameObject.SetActive(false);
        }
        if (col.gameObject.tag == "NpcWaypoint")
        {
            // Negating speed reverses the direction of travel, and the flipX toggle keeps the
            // sprite facing the new way.
            speed *= -1;

            if(gameObject.GetComponent<SpriteRenderer>().flipX == false)
            {
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
            }
            else if (gameObject.GetComponent<SpriteRenderer>().flipX == true)
            {
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
            }

          
          
        }



    }

    void particlesFalse()
    {
        Destroy(clone, 0.5f);
        Destroy(gameObject);
    }



}
