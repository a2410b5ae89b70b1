/*
 * Plays a particle and sound effect once per object as the player approaches. At Start it rolls
 * once to decide whether it is active and turns its trigger on or off to match. During play it
 * starts emitting when the player comes within 25 units along z, and stops for good once the
 * player has passed.
 */
using UnityEngine;

public class GidrantSteam : MonoBehaviour {

	[SerializeField] private ParticleEmitter emitter;
	[SerializeField] private AudioSource aSource;

	[Range( 1, 100)]
	[SerializeField] private float probability;

	[SerializeField] private GameObject trigger;

	private PlayerControl playerController;
	public PlayerControl getPc {
		get {
			if (!playerController) {
				playerController = FindObjectOfType<PlayerControl> ();
			}
			return playerController;
		}
	}

	private bool active;

	void Start () {
		// A float roll from 1 to 100 against probability, so 30 gives about a 30% chance.
		active = Random.Range(1f, 100f) <= probability;
		trigger.SetActive (active);
	}

	void Update () {
		if (GameManager.instance.state != GameState.GameState)
			return;
		if (!active)
			return;
		
		if (!emitter.emit) {			
			// Starts when this object is less than 25 units ahead of the player along z.
			if (transform.position.z - getPc.gameObject.transform.position.z < 25) {
				emitter.emit = true;
				aSource.Play ();
			}
		}
		if (emitter.emit) {
			// Stops for good once the player is more than 3 units past this object along z.
			if (getPc.gameObject.transform.position.z - transform.position.z > 3) {
				emitter.emit = false;
				active = false;
			}
		}
	}
}
