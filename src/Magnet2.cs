/*
 * Pulls this object toward the player while the magnet power-up is active. Once pulling starts, it
 * continues every physics step until the object reaches the player.
 */
using UnityEngine;

public class Magnet2 : MonoBehaviour {

    private bool isMoving = false;

    private Transform player;
    private Transform _transform;
    void Start()
    {
        _transform = transform;
    }

    void FixedUpdate()
    {
        if(GameManager.instance.state == GameState.GameState)
        {
            if(player == null)
            {
                // The player is looked up lazily, and the step that finds it does no movement.
                player = GameObject.FindGameObjectWithTag("Player").transform;
                return;
            }

            // Pulling starts within 10 units when this object is less than 2 units above the
            // player.
            if (Vector3.Distance(player.position,_transform.position) < 10f && GameController.instance.magnet)
            {
                if ((transform.position.y - player.position.y) < 2f ) 
                {
                    if (!isMoving)
                    {
                        isMoving = true;
                       
                    }
                    Translate ();
                    return;
                }
            }

            // Isn't reset, so the pull continues after the magnet ends or the player moves out of
            // range.
            if (isMoving)
                Translate();
        }
    }

	private void Translate()
	{
		// Each step moves 0.45 units toward the player and shrinks each scale axis by 0.05. A
		// scale of 1 reaches zero after 20 steps.
		_transform.position = Vector3.MoveTowards(_transform.position, player.position, 0.45f);
		_transform.localScale = Vector3.MoveTowards(_transform.localScale, Vector3.zero, 0.05f);
	}
}
