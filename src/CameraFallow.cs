using UnityEngine;

/// <summary>
/// Keeps the level camera over the car that LevelManager hands it. Damage turns it off on a fall
/// and on again in ResetPosition.
/// </summary>
public class CameraFallow : MonoBehaviour {

    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }
}
