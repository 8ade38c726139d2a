/*
 * Makes an object act as a glowing cue: on start it turns red with an emission glow, then each
 * frame it pulses in scale and bobs up and down around the position it had at start.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public Color glowColor = Color.cyan;
    public float glowIntensity = 2.0f;
    public float pulseSpeed = 2.0f;
    public float minScale = 0.8f;
    public float maxScale = 1.2f;
    public float floatSpeed = 2.0f;
    public float floatHeight = 0.5f;

    private Renderer rend;
    private Material mat;
    private Vector3 startPos;

    void Start()
    {
        rend = GetComponent<Renderer>();
        mat = rend.material;
        startPos = transform.position;

        ActivateCue();
    }

    void Update()
    {
        ApplyPulseEffect();
        ApplyFloatingEffect();
    }

    public void ActivateCue()
    {
        rend.material.color = Color.red;

        mat.EnableKeyword("_EMISSION");
        mat.SetColor("_EmissionColor", glowColor * glowIntensity);
    }

    void ApplyPulseEffect()
    {
        // PingPong runs from 0 to 1 and back again; with pulseSpeed 2 at time 0.25 it gives 0.5,
        // so the scale is 1.0.
        float scale = Mathf.Lerp(minScale, maxScale, Mathf.PingPong(Time.time * pulseSpeed, 1));
        transform.localScale = new Vector3(scale, scale, scale);
    }

    void ApplyFloatingEffect()
    {
        transform.position = startPos + new Vector3(0, Mathf.Sin(Time.time * floatSpeed) * floatHeight, 0);
    }
}
