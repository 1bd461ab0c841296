/*
 * Moves the camera horizontally to stay 3 units ahead of the target after all Update movement,
 * keeping its own height and depth.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    
    void LateUpdate() {
        transform.position = new Vector3(target.position.x + 3.0f, transform.position.y, transform.position.z);
    }
}
