using UnityEngine;

/// <summary>
/// Turns the character's Animator off while GameOver is set, with the birds over its head, and on
/// again after a continue.
/// </summary>
public class PlayerRagdollController : MonoBehaviour
{
	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void Update()
	{
		bool gameOver = GameManager.instance.GameOver;
		if (animator.enabled == gameOver)
		{
			animator.enabled = !gameOver;
			if (gameOver)
			{
				GetComponent<AnimationEventReciever>().CreateBirdEffect();
			}
		}
	}
}
