using UnityEngine;

/// <summary>
/// Picks up the items the character runs into and plays the kick sound when it is hit.
/// </summary>
public class UserInteraction : MonoBehaviour
{
	/// <summary>
	/// The hips bone; hit effects are placed around it.
	/// </summary>
	public Transform hips;

	private AudioSource audioSource;
	private AudioClip kickClip;

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		kickClip = Resources.Load<AudioClip>("Sounds/Kick");
	}

	public void PlayerKickSound(float volume = 1f)
	{
		if (GameManager.instance.isSoundsEnabled)
		{
			audioSource.PlayOneShot(kickClip, volume);
		}
	}

	/// <summary>
	/// Each item counts once: it is switched off at once, so a second collider touching it in the
	/// same step finds it inactive, and destroyed at the end of the frame.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		GameObject item = c.gameObject;
		if (!item.activeSelf)
			return;

		switch (item.tag)
		{
			case "Coin":
				GameController.instance.UpdateCoins(1, true);
				break;
			case "Magnet":
				GameController.instance.t_magnet.Begin(GameController.instance.t_magnet.maxTime);
				break;
			case "Modifier":
				GameController.instance.t_modifier.Begin(GameController.instance.t_modifier.maxTime);
				break;
			case "Shield":
				GameController.instance.UpdateShields(1);
				break;
			case "Key":
				GameController.instance.UpdateKeys(1);
				break;
			case "Chest":
				GameController.instance.UpdateCases(1);
				break;
			default:
				return;
		}
		item.SetActive(false);
		Destroy(item);
	}
}
