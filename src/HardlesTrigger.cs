/*
 * When an object tagged Player enters this trigger, enables the Animation component on
 * flipPlateForm and gives this object the sprite that changeSprite shows.
 */
using UnityEngine;

public class HardlesTrigger : MonoBehaviour
{

    public GameObject changeSprite;
    public GameObject flipPlateForm;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            flipPlateForm.GetComponent<Animation>().enabled = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = changeSprite.GetComponent<SpriteRenderer>().sprite;

        }

    }

}
