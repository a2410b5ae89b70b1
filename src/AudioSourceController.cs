using UnityEngine;

/// <summary>
/// Gives GameManager the music AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioSourceController : MonoBehaviour
{
	private AudioSource audioSource;
	public AudioSource getAudioSource
	{
		get
		{
			// Looked up on first use, as GameManager may ask before this object's Awake.
			if (!audioSource)
			{
				audioSource = GetComponent<AudioSource>();
			}
			return audioSource;
		}
	}
}
