/*
 * Reacts only to the first Player-tagged collider that enters. It sets side movement to the
 * opposite of direction and turns the metro camera on or off to match direction for that player.
 * If an audio source is set, it plays a random clip at volume 0.15. Later entries are ignored
 * because onTriggerEnterCall never resets.
 */
using UnityEngine;

public class MetroEnterTrigger : MonoBehaviour {

				[SerializeField]
                bool direction;
                [SerializeField]
                MetroCameraController metroCameraController;
                [SerializeField]
                BoxCollider collider;
                [SerializeField]
                AudioSource metroAudio;
                [SerializeField]
                AudioClip[] metroAudioClips;
                bool onTriggerEnterCall=false;

	void Awake () {
        collider = GetComponent<BoxCollider>();
    }
	
	void OnTriggerEnter (Collider c) {
                if (!onTriggerEnterCall)
                {
				    if (c.CompareTag("Player"))
                    {
                        PlayerControl.allowSideMovement = !direction;
                        metroCameraController.SetActive (direction, c.gameObject);
                        onTriggerEnterCall = true;
                        if(metroAudio != null) metroAudio.PlayOneShot(metroAudioClips[Random.Range(0,metroAudioClips.Length)],0.15f);
                    }
                }
            }
            
    void OnDrawGizmos () 
    {
        Gizmos.color = Color.green;
        // The cube sits at the object's position with the collider's size, ignoring its center
        // offset and rotation.
        Gizmos.DrawCube(transform.position, collider.size);
    }
}
