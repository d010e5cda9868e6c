/*
 * Parallax-scrolls background layers: each frame it takes how far the main camera moved along x
 * and shifts each layer by that distance times a per-layer factor, eased with Lerp.
 */
using UnityEngine;

public class WaveMovement : MonoBehaviour {

   
    public Transform[] backGrounds;

    private float[] scales;

    public float smoothing;

    private Transform cam;
    private Vector3 camPre;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {

        cam = Camera.main.transform;
        camPre = cam.position;

        scales = new float[backGrounds.Length];    

        for (int i = 0; i < backGrounds.Length; i++)
        {
            // The factor is the layer's negated z: z = -2 gives 2, so a camera move of +1 in x
            // targets a shift of -2, while a positive z gives a negative factor and moves the
            // layer with the camera.
            scales[i] = backGrounds[i].position.z * -1;
        }
	}
	
	// Update is called once per frame
	void Update () {	

        for(int i = 0; i < backGrounds.Length; i++)
        {
            float parallax = (camPre.x - cam.position.x) * scales[i];
            float backGroundTarget = backGrounds[i].position.x + parallax;

           Vector3 backGroundTargetPosition = new Vector3(backGroundTarget, backGrounds[i].position.y, backGrounds[i].position.z);

            backGrounds[i].position = Vector3.Lerp(backGrounds[i].position, backGroundTargetPosition, smoothing * Time.deltaTime);
        }



        camPre = cam.position;
	}
}
