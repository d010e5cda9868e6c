using UnityEngine;

public class DestroyWood : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Floor") {
			// Waits one second after touching the floor before removal; each further floor contact
			// schedules another call.
			Invoke ("DelayDestroy", 1);
		}
	

	}
	void DelayDestroy(){
		Destroy (this.gameObject);
	}
}
