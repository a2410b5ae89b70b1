/*
 * Pulses the object's local z scale with a sine wave and keeps the x and y scale.
 */
using UnityEngine;

public class WaterAnimator : MonoBehaviour
{
    [SerializeField]
    [Range(0.1f, 10)]
    private float speed = 0.1f;

    [SerializeField]
    [Range(0.1f, 10)]
    private float maxScale = 1.5f;

    // Update is called once per frame
    void Update()
    {
        // z runs from −maxScale to maxScale, so it is negative half the time; at speed 0.1 one
        // cycle takes about 63 s.
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Sin(Time.time * speed) * maxScale);
    }
}
