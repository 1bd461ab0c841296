/*
 * Destroys its object lifeTime seconds after it starts.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public float lifeTime;
    void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
