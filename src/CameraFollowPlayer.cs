using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from the running character; CanvasUI sets player when a run
/// starts.
/// </summary>
public class CameraFollowPlayer : MonoBehaviour
{
	public PlayerControl player;

	[SerializeField]
	private Vector3 offset = new Vector3(0f, 3f, -5f);

	void LateUpdate()
	{
		if (player)
		{
			transform.position = player.transform.position + offset;
		}
	}
}
