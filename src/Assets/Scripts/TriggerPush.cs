/*
 * Lifts any body inside the trigger by adding an upward force each physics step. The other
 * collider must carry a Rigidbody2D.
 */
using UnityEngine;

public class TriggerPush : MonoBehaviour
{
    public int force;

    public void OnTriggerEnter2D(Collider2D coll) {

    }

    public void OnTriggerStay2D(Collider2D coll) {
        coll.GetComponent<Rigidbody2D>().AddForce(Vector2.up * force);
    }
}
