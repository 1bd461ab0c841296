/*
 * Makes an object grow and shrink around its starting x scale by roughly pulseDiff, applying the
 * value to all three axes.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{
    float defaultScale;
    public float pulseDiff;
    bool increasing = true;

    private void Start()
    {
        defaultScale = gameObject.transform.localScale.x;
    }

    void Update()
    {
        float newScale = gameObject.transform.localScale.x;
        if (increasing)
        {
            // The step is a fixed 0.008 per frame, so speed depends on frame rate. With scale 1
            // and pulseDiff 0.1, the scale rises past 1.1, falls below 0.9, then turns again.
            newScale += 0.008f;
            if (newScale > defaultScale + pulseDiff)
            {
                increasing = false;
            }
        } else
        {
            newScale -= 0.008f;
            if (newScale < defaultScale - pulseDiff)
            {
                increasing = true;
            }
        }
        gameObject.transform.localScale = new Vector3(
            newScale,
            newScale,
            newScale
        );
    }
}
