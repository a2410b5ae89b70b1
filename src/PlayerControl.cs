using UnityEngine;

/// <summary>
/// Runs the built character forward along z at GameController.speed during play, on three lanes at
/// x -2, 0 and 2. Swipes, mouse drags or the arrow keys change lane, jump or roll; a double tap
/// spends a stored shield.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	/// <summary>
	/// Squared speed of the last step, 0 when not running; distance is counted only above 0.1.
	/// </summary>
	public static float sqrMagniture;
	/// <summary>
	/// Off in the metro, where the player cannot change lanes.
	/// </summary>
	public static bool allowSideMovement = true;

	private const float lineWidth = 2f;
	private const float sideSpeed = 15f;
	private const float jumpSpeed = 10f;
	private const float gravity = 30f;
	private const float swipeLength = 50f;
	private const float doubleTapTime = 0.3f;

	private Line line = Line.center;
	private Line previousLine = Line.center;
	private float verticalSpeed;
	private Animator animator;

	private Vector2 swipeStart;
	private bool swiping;
	private float lastTapTime = -1f;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void OnDisable()
	{
		sqrMagniture = 0;
	}

	/// <summary>
	/// Moves offset lanes, clamped to the outer lanes; the player's own moves are refused while side
	/// movement is off.
	/// </summary>
	public void SwitchLine(int offset, bool byPlayer)
	{
		if (byPlayer && !allowSideMovement)
			return;
		previousLine = line;
		line = (Line)Mathf.Clamp((int)line + offset, (int)Line.left, (int)Line.right);
	}

	/// <summary>
	/// Bounces back to the previous lane after a side hit.
	/// </summary>
	public void Avoid()
	{
		line = previousLine;
		MissionSystem.Mission.IncrementMissionProgress(MissionSystem.Types.GetStack);
	}

	private bool isRunning
	{
		get { return GameManager.instance.state == GameState.GameState && !GameManager.instance.GameOver; }
	}

	void FixedUpdate()
	{
		if (!isRunning)
		{
			sqrMagniture = 0;
			return;
		}

		float step = GameController.instance.speed * Time.fixedDeltaTime;
		Vector3 position = transform.position;
		position.x = Mathf.MoveTowards(position.x, ((int)line - 1) * lineWidth, sideSpeed * Time.fixedDeltaTime);
		// Simple gravity keeps the character on the ground at y 0 between jumps.
		verticalSpeed -= gravity * Time.fixedDeltaTime;
		position.y += verticalSpeed * Time.fixedDeltaTime;
		if (position.y <= 0)
		{
			position.y = 0;
			verticalSpeed = 0;
		}
		position.z += step;
		transform.position = position;

		sqrMagniture = GameController.instance.speed * GameController.instance.speed;
		GameController.instance.UpdateDistance(step);
	}

	void Update()
	{
		if (!isRunning)
			return;

		if (Input.GetKeyDown(KeyCode.LeftArrow))
			SwitchLine(-1, true);
		if (Input.GetKeyDown(KeyCode.RightArrow))
			SwitchLine(1, true);
		if (Input.GetKeyDown(KeyCode.UpArrow))
			Jump();
		if (Input.GetKeyDown(KeyCode.DownArrow))
			Roll();

		// Touches come first; the mouse stands in for one finger where there are none.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
				Press(touch.position, touch.tapCount > 1);
			else if (touch.phase == TouchPhase.Moved)
				Drag(touch.position);
		}
		else if (Input.GetMouseButtonDown(0))
		{
			Press(Input.mousePosition, Time.unscaledTime - lastTapTime < doubleTapTime);
		}
		else if (Input.GetMouseButton(0))
		{
			Drag(Input.mousePosition);
		}
	}

	private void Press(Vector2 position, bool doubleTap)
	{
		swipeStart = position;
		swiping = true;
		lastTapTime = Time.unscaledTime;
		if (doubleTap)
			GameController.instance.ActiveShield();
	}

	/// <summary>
	/// A drag longer than swipeLength counts once: sideways changes lane, up jumps, down rolls.
	/// </summary>
	private void Drag(Vector2 position)
	{
		Vector2 delta = position - swipeStart;
		if (!swiping || delta.magnitude < swipeLength)
			return;
		swiping = false;
		lastTapTime = -1f;
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			SwitchLine(delta.x > 0 ? 1 : -1, true);
		else if (delta.y > 0)
			Jump();
		else
			Roll();
	}

	private void Jump()
	{
		if (transform.position.y > 0)
			return;
		verticalSpeed = jumpSpeed;
		GameController.instance.jumps++;
	}

	/// <summary>
	/// Rolls under obstacles, landing at once when in the air.
	/// </summary>
	private void Roll()
	{
		verticalSpeed = -jumpSpeed;
		animator.Play("Roll");
	}
}
