/*
 * Fades out either the renderer's material or, when there is no renderer, a Text component, by
 * lowering alpha each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
    public float lifeTime;
    private Material material;
    private Text text;

    // Start is called before the first frame update
    void Start()
    {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null)
        {
            material = renderer.material;
        } else
        {
            text = GetComponent<Text>();
        }
    }

    void FixedUpdate()
    {
        if (material != null)
        {
            Color color = material.color;
            // Inside FixedUpdate, deltaTime is the fixed step, so alpha falls by one unit over
            // lifeTime seconds. With lifeTime 2 and a 0.02 s step, it drops 0.01 per step and goes
            // from 1 to 0 in 100 steps.
            material.color = new Color(color.r, color.g, color.b, color.a - Time.deltaTime / lifeTime);
        } else if (text != null)
        {
            Color color = text.color;
            text.color = new Color(color.r, color.g, color.b, color.a - Time.deltaTime / lifeTime);
        }
    }
}
