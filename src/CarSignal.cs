/*
 * Plays signalClip once when this object first comes within soundDistance of the Player-tagged
 * object. It checks nothing while paused or after game over, and stays silent when sounds are
 * disabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CarSignal : MonoBehaviour {
    [SerializeField] private AudioClip signalClip;
    private bool isSignalPlayed = false;

    private Transform target;
    [SerializeField] private float soundDistance = 5f;

    void Start()
    {
        // The target is looked up once, so a player spawned later is not found.
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void FixedUpdate()
    {
        if (GameManager.instance.state == GameState.Pause || GameManager.instance.GameOver)
            return;
        if (signalClip && !isSignalPlayed && Vector3.Distance(transform.position, target.position) <= soundDistance && GameManager.instance.isSoundsEnabled)
        {
            GetComponent<AudioSource>().PlayOneShot(signalClip);
            isSignalPlayed = true;
        }
    }
}
