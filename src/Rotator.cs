using UnityEngine;
 
public class Rotator : MonoBehaviour
{
    [SerializeField]
    private bool flip;
	[SerializeField]
	private bool randomize = true;
	[SerializeField]
	private bool useSinMove = true;
	[SerializeField]
	private float amplitude = 0.01f;
	[SerializeField]
	private float rotationSpeed = 3;

    [SerializeField]
    private Vector3 rotateAround = Vector3.up;

    /// <summary>
    /// Speed and amplitude are randomized once at start to a value between half and full of the
    /// inspector setting.
    /// </summary>
    void Start()
    {
        if (flip) transform.Rotate(Vector3.up, 180f);

        if (randomize)
        {
			rotationSpeed = Random.Range(rotationSpeed * 0.5f, rotationSpeed);
			amplitude = Random.Range(amplitude * 0.5f, amplitude);
        }
    }
 
    void FixedUpdate()
    {
        // Motion only runs at normal time scale, so it freezes when time is paused or slowed.
        if (Time.timeScale == 1f)
        {
            transform.Rotate(rotateAround, rotationSpeed);

            // The height offset is added every step, a sine of time, so over each second it comes
            // back to about where it started.
            if (useSinMove)
                transform.position = new Vector3(transform.position.x, transform.position.y + amplitude * Mathf.Sin(2 * Mathf.PI * Time.time), transform.position.z);
        }
    }
}
