/*
 * Orbits the object around its parent's position about the world up axis and bobs its height
 * around the parent's height on a sine wave.
 */
using UnityEngine;

public class BirdTranslator : MonoBehaviour {
    [SerializeField] private float speed = 2.0f;
    [SerializeField] private float sinOffset = 1.0f;
    [SerializeField] private float sinFreq = 1.0f;

    void Start() {
        // Replaces any serialized amplitude, so each instance bobs by its own value between 0.05
        // and 0.15 units.
        sinOffset = Random.Range(0.05f, 0.15f);
    }

    void Update() {
        transform.RotateAround(transform.parent.position, Vector3.up, Time.deltaTime * speed);
        Vector3 newPos = new Vector3(transform.position.x, transform.parent.position.y + Mathf.Sin((2 * Mathf.PI) * sinFreq * Time.time) * sinOffset, transform.position.z);
        transform.position = newPos;
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.parent.position, 0.5f);
    }
}
