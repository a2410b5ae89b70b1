using UnityEngine;

/// <summary>
/// Scrolls the main texture sideways while the game is in play, with speedMul as an outside
/// multiplier set through SetSpeedMul.
/// </summary>
public class uvScroll : MonoBehaviour
{
    [SerializeField]
    private float speed = 1.0f;

    private Renderer renderer;

    private float offset;

    private float speedMul = 1f;

    Renderer getRenderer
    {
        get
        {
            if (!renderer)
            {
                renderer = GetComponent<Renderer>();
            }
            return renderer;
        }
    }

	void Update()
	{
        // The offset only advances during play, at speed times speedMul, and stops at game over.
        offset += Time.deltaTime * speed * speedMul * (GameManager.instance.state == GameState.GameState ? (GameManager.instance.GameOver) ? 0 : 1 : 0);

		// Wrapping to the 0–1 range keeps the offset small; for example, 0.95 + 0.1 becomes 0.05,
		// which shows the same position when the texture wraps.
		offset = Mathf.Repeat(offset, 1f);
        // Renderer.material gives this renderer its own material copy, so other objects sharing
        // the material do not scroll.
        getRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
	}

    public void SetSpeedMul(float value)
    {
        speedMul = value;

    }
}
