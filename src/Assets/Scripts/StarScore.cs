/*
 * Any collider entering the trigger adds scoreValue to the run's score and removes the star.
 */
using UnityEngine;

public class StarScore : MonoBehaviour
{
    public int scoreValue;

    void OnTriggerEnter2D(Collider2D coll) {
        ScoreManager.score += scoreValue;
        Destroy(gameObject);
    }
}
