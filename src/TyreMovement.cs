using UnityEngine;

public class TyreMovement : MonoBehaviour 
{

	public float speed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		{
			// Negated speed spins clockwise about local Z; scaled by deltaTime for per-second
			// rate.
			transform.Rotate(Vector3.forward * -speed * Time.deltaTime);
		}
		
		
	
	}
}
