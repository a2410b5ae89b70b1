using UnityEngine;

public class CamTarget : MonoBehaviour {
    public Transform target;
    Vector3 lerpPos;
    float camSpeed = 50;

    void Update ()
    {
        // Moves a fraction of the remaining gap each frame: at 60 fps, 50/60 ≈ 0.83 of it; below 50 fps, all of it.
        lerpPos = (target.position - transform.position) * Mathf.Min(Time.deltaTime * camSpeed, 1f);
        transform.position += lerpPos;
    }
}
