/*
 * Main canvas for both the menus and the run. It reacts to UIBase callbacks for the character
 * name, missions, coins, distance and game-state changes, and exposes the handlers its buttons
 * call. On every frame, Update mirrors GameController's shield, magnet and modifier timers into
 * status bars, runs the game-over popup sequence and handles Escape. A run starts through
 * OnGoButtonPressed or, after a scene load with replayTrigger set, through DelayedStart. Both lead
 * to StartGame, which builds the selected character, adds its physics and control components, and
 * hands it to the camera and GameController. startGameProcess and blockPanel keep a second start
 * from beginning while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasUI : UIBase {

    public CC cc;
    public GameObject omv;
	[SerializeField]
	private Canvas canvas;
	[SerializeField]
	private UnityEngine.UI.Text charNameText;
	[SerializeField]
	private UnityEngine.UI.Text distanceText;
	[SerializeField]
	private UnityEngine.UI.Text coinsText;
	[SerializeField]
	private GameObject notificationUI;
	[SerializeField]
	private Camera screenShotCamera;
	[SerializeField]
	private MissionWindowController missionWindowController;
	[SerializeField]
	private StatusBarController shieldController;
	[SerializeField]
	private StatusBarController magnetController;
	[SerializeField]
	private StatusBarController modiferController;
	[SerializeField]
	private SaveMePopupController saveMePopupController;
	[SerializeField]
	private GameOverPopupController gameOverPopupController;
	[SerializeField]
	private ExitGamePopupController exitGamePopupController;
	[SerializeField]
	private SharePopupController sharePopupController;
	[SerializeField]
	private CountButton shieldCountButton;
	[SerializeField]
	private CountButton maxDistance;
	[SerializeField]
	private PrizesPopupController prizesPopupController;
	[SerializeField]
	private CaseViewController caseViewController;
	[SerializeField]
	private Image blockPanel;
	[SerializeField]
	private GameObject launchStateUI;
	[SerializeField]
	private GameObject shopStateUI;
	[SerializeField]
	private MissionNotification missionNotification;
	[SerializeField]
	private GameObject arrowObject;
	[SerializeField]
	private LoadingBar loadingBar;
	[SerializeField]
	private Text goButtonText;

	[SerializeField]
    private GameObject blackOutObject;

	[SerializeField]
	private List<GameStateUIObject> gameStateUIGroups = new List<GameStateUIObject>();
	[SerializeField]
	private List<GameObject> clothGroupUI = new List<GameObject>();
	[SerializeField]
	private List<GameObject> shopGroupUI = new List<GameObject>();

	/// <summary>
	/// True during the one-second wait in SetGameOver, so Update does not restart that coroutine on
	/// each frame before the save-me popup appears.
	/// </summary>
	private bool saveMePopupProcess;
	
	/// <summary>
	/// Set while a start sequence runs; OnGoButtonPressed and DelayedStart do nothing while it is
	/// true, and StartGame clears it at the end.
	/// </summary>
	private bool startGameProcess;

	private void Awake()
	{
		blockPanel.gameObject.SetActive(false);
		charNameText.text = string.Empty;
		notificationUI.SetActive(false);
		// Selects the default clothing group, which needs Selector.instance to exist already when
		// this Awake runs.
		OnSelectCategoryButtonPressed("jacket");
		exitGamePopupController.gameObject.SetActive(false);
		sharePopupController.gameObject.SetActive(false);
		prizesPopupController.gameObject.SetActive(false);
		saveMePopupController.gameObject.SetActive(false);
		gameOverPopupController.gameObject.SetActive(false);
		loadingBar.gameObject.SetActive(false);
	}

	private void Start()
	{
	}
	
	protected override void OnCharNameChanged(string name)
	{
		// Shows the second underscore-separated part without "(Clone)", so "03_Hero(Clone)" shows
		// "Hero"; a name with no underscore leaves the label unchanged.
		var parts = name.Split('_');
		if (parts.Length > 1)
		{
			charNameText.text = parts[1].Replace("(Clone)", string.Empty);
		}
	}

	protected override void OnMissionCompleted(int prize)
	{
		missionNotification.Setup(prize.ToString());
	}

	protected override void OnGameStateChanged(GameState fromState, GameState toState)
	{
		Debug.Log(toState);

		// Each group sets its own visibility from the new state.
		foreach (var groupUI in gameStateUIGroups)
		{
			groupUI.UpdateState(toState);
		}

		if (toState == GameState.LaunchState)
		{
			PopupMessageManager.RatePopupMessage(20f, 30f, 10f);
			shieldCountButton.SetText(GameController.instance.shields.ToString());
			// The best distance is rounded to a whole number before it is displayed.
			maxDistance.SetText(Mathf.RoundToInt(GameController.instance.maxDistance.getValue).ToString("f0"));
		}

		if (toState == GameState.CustomizationCharacterState)
		{
			arrowObject.SetActive(true);
			OnSelectCategoryButtonPressed("jacket");
		}
		else
		{
			if (arrowObject.activeSelf)
				arrowObject.SetActive(false);
		}
		
		// The character selection view stays active only on the launch and customization screens.
		if (toState == GameState.LaunchState || toState == GameState.CustomizationCharacterState)
		{
			omv.SetActive(true);
		}
		else
		{
			omv.SetActive(false);
		}
	}

	protected override void OnRatePopupMessage()
	{
		ShowNotification(true);
	}

	protected override void OnUpdateCoinUI()
	{
	}
	
	protected override void OnUpdateCurrentCoinUI()
	{
		coinsText.text = GameController.instance.coinsThisGame.ToString();
	}
	
	protected override void OnUpdateDistanceUI()
	{
		distanceText.text = GameController.instance.distance.getValue.ToString("f0");
	}
	
	public void OpenLeaderboardButtonHandler()
	{
		SocialObject.getInstance.ShowLeaderboardUI();
	}

	public void OpenRateUrl()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.runner");
	}
	
	private void Update () {
		if (GameController.instance.shield)
		{
			if (!shieldController.gameObject.activeSelf)
			{
				shieldController.gameObject.SetActive(true);
			}
			if (GameController.instance.shield)
			{
				// The bar amount is the timer's GetTime divided by its maxTime, so 3 over 10 gives
				// 0.3.
				shieldController.SetAmount(GameController.instance.t_shield.GetTime() / GameController.instance.t_shield.maxTime);
			}
		}
		// Each bar is hidden as soon as its power-up ends; the magnet and modifier bars follow the
		// same pattern.
		if (!GameController.instance.shield && shieldController.gameObject.activeSelf)
		{
			shieldController.gameObject.SetActive(false);
		}

		if (GameController.instance.magnet)
		{
			if (!magnetController.gameObject.activeSelf)
			{
				magnetController.gameObject.SetActive(true);
			}
			magnetController.SetAmount(GameController.instance.t_magnet.GetTime() / GameController.instance.t_magnet.maxTime);
		}
		if (!GameController.instance.magnet && magnetController.gameObject.activeSelf)
		{
			magnetController.gameObject.SetActive(false);
		}
		
		if (GameController.instance.modifier)
		{
			if (!modiferController.gameObject.activeSelf)
			{
				modiferController.gameObject.SetActive(true);
			}
			modiferController.SetAmount(GameController.instance.t_modifier.GetTime() / GameController.instance.t_modifier.maxTime);
		}
		if (!GameController.instance.modifier && modiferController.gameObject.activeSelf)
		{
			modiferController.gameObject.SetActive(false);
		}
		
 
		// A game over with no popup open and no wait under way starts the save-me sequence.
		// StopAllCoroutines also ends any other coroutine running on this component, such as
		// StartGame or TakeScreenshot.
		if (GameManager.instance.GameOver && !saveMePopupController.gameObject.activeSelf && !saveMePopupProcess && !gameOverPopupController.gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine(SetGameOver());
		}
		// Once the save-me popup's amount reaches zero or below, the game-over popup replaces it.
		if (GameManager.instance.GameOver && saveMePopupController.gameObject.activeSelf && saveMePopupController.amount <= 0f)
		{
			saveMePopupController.gameObject.SetActive(false);
			gameOverPopupController.gameObject.SetActive(true);
		}
		
		// When GameOver turns false, this check and the next close both popups.
		if (!GameManager.instance.GameOver && saveMePopupController.gameObject.activeSelf)
		{
			saveMePopupController.gameObject.SetActive(false);
		}
		
		if (!GameManager.instance.GameOver && gameOverPopupController.gameObject.activeSelf)
		{
			gameOverPopupController.gameObject.SetActive(false);
		}

		
		// Escape is handled only on Android and in the macOS editor.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
		{
            if (Input.GetKeyDown(KeyCode.Escape))
            {
	            if (GameManager.instance.state == GameState.LaunchState)
	            {
					if (sharePopupController.gameObject.activeSelf)
					{
						sharePopupController.gameObject.SetActive(false);
					}
					else
					{
						exitGamePopupController.gameObject.SetActive(!exitGamePopupController.gameObject.activeSelf);
						// While the exit popup is open, the time scale is set almost to zero
						// rather than exactly zero; closing the popup restores normal speed.
						Time.timeScale = exitGamePopupController.gameObject.activeSelf ? 0.00001f : 1f;
					}
	            }
	            else
	            {
		            // Escape returns to the launch screen only from menu states, and only when no
		            // prize popup, notification or case view is open; otherwise an open
		            // notification is closed.
		            if (GameManager.instance.state != GameState.GameState
		                && GameManager.instance.state != GameState.GameOver
		                && GameManager.instance.state != GameState.Pause
		                && !prizesPopupController.gameObject.activeSelf
		                && !notificationUI.activeSelf
		                && !caseViewController.isActive)
		            {
			            if (GameManager.instance.state == GameState.CustomizationCharacterState)
			            {
				            // Leaving customization resets the character selection view before the
				            // state changes, as OnBackButtonPressed does.
				            var objectDrag = omv.GetComponent<ObjectsMoveView>();
				            objectDrag.Reload();
			            }
			            GameManager.instance.ChangeGameState(GameState.LaunchState);
		            }
		            else if (notificationUI.activeSelf)
		            {
			            notificationUI.SetActive(false);
		            }
	            }
		    }
		}
	}
	
	private IEnumerator SetGameOver()
	{
		saveMePopupProcess = true;
		yield return new WaitForSeconds(1.0f);
		saveMePopupController.gameObject.SetActive(true);
		saveMePopupProcess = false;
	}

	/// <summary>
	/// Выбор объекта для СС
	/// </summary>
	/// <param name="c">Категория</param>
	/// <param name="id"></param>
	/// <param name="save">Нужно ли сохранять</param>
	public void OnScelectClothButtonPressed(int c, int id, bool save)
	{
		if (!save)
		{
			cc.ApplyChangeTo(c, id);
		}
		else
		{
			cc.ApplyChangeAndSave(c, id);
		}
	}

	public void OnPauseButtonPressed()
	{
		// Toggles between playing and paused: any state other than GameState switches to
		// GameState, and nothing happens once the game is over.
		if(!GameManager.instance.GameOver)
			GameManager.instance.ChangeGameState(GameManager.instance.state == GameState.GameState
				? GameState.Pause
				: GameState.GameState);
	}

	public void OnBackButtonPressed()
	{
		if (GameManager.instance.GetGameState() == GameState.CustomizationCharacterState)
		{
			var objectDrag = omv.GetComponent<ObjectsMoveView>();
			objectDrag.Reload();
		}

		GameManager.instance.ChangeGameState(GameState.LaunchState);
	}
    /// <summary>
	/// Сканирование групп одежды по категории
	/// </summary>
	/// <param name="category"></param>
	public void OnSelectCategoryButtonPressed(string category)
	{
		// A selected name containing this substring shows the group with the "GroupFemale" suffix,
		// and other names show the "Group" suffix. For "jacket", only the object named
		// "jacketGroup" or "jacketGroupFemale" stays active and every other group is hidden.
		if (Selector.instance.GetNameSelected().Contains("Kristina"))
		{
			foreach (var cGroup in clothGroupUI)
			{
				cGroup.SetActive(cGroup.name == category + "GroupFemale");
			}
		}
		else
		{
			foreach (var cGroup in clothGroupUI)
			{
				cGroup.SetActive(cGroup.name == category + "Group");
			}
		}
	}
	
	public void OnSelectShopCategoryButtonPressed(string category)
	{
		foreach (var cGroup in shopGroupUI)
		{
			cGroup.SetActive(cGroup.name == category + "Group");
		}
	}

	public void OnSelectCharButtonPressed(int index)
	{
		ObjectsMoveView.instance.MoveTo(index, true);
	}

	public void OnMissingGoButtonPressed()
	{
		// First returns to the launch state, resetting the selection view if customizing, then
		// starts the run.
		OnBackButtonPressed();
		OnGoButtonPressed();
	}

	public void OnGoButtonPressed()
	{
		// Ignores repeat presses while a start is running; the block panel also stops other input
		// until StartGame finishes.
		if (startGameProcess == false)
		{
			loadingBar.gameObject.SetActive(true);
			goButtonText.gameObject.SetActive(false);
			startGameProcess = true;
			blockPanel.gameObject.SetActive(true);
			StartCoroutine(StartGame(true));
		}
	}
	
	private IEnumerator StartGame(bool useWaiting)
	{
	 string selectedCharacterName = Selector.instance.GetNameSelected();
		// With nothing selected, the loading bar and Go text are put back along with the flags.
		if (selectedCharacterName != string.Empty)
		{
			var objectMoveView = FindObjectOfType<ObjectsMoveView>();
			objectMoveView.HardSetRemovePhone();
			
			// Only the Go button asks for the 1.2-second wait; the replay path passes false and
			// skips it.
			if (useWaiting)
			{
				yield return new WaitForSeconds(1.2f);
			}

			Debug.Log("OnGoButtonPressed");

			GameManager.instance.ChangeGameState(GameState.GameState);
			objectMoveView.gameObject.SetActive(false);
            
			// The prefab and the saved cloth config are both looked up by the selected name
			// without its last seven characters; a name shorter than seven characters makes Remove
			// throw.
			GameObject character =
				Resources.Load<GameObject>("Character/" +
				                           selectedCharacterName.Remove(selectedCharacterName.Length - 7));
            
			// The last argument is true unless the prefab name contains the same substring that
			// selects the female clothing groups.
			character = 
				BuildCharacter.BuildCharacterWithConfig(
					character, SaveLoadData.LoadClothConfig(selectedCharacterName.Remove(selectedCharacterName.Length - 7)), 0f, !character.name.Contains("Kristina") 
				);
            
			// The built character gets a Rigidbody with locked rotation and a sphere collider
			// raised 0.53 units, then its control, interaction and ragdoll components.
			var rb = character.AddComponent<Rigidbody>();
			rb.freezeRotation = true;

			var sphereCollider = character.AddComponent<SphereCollider>();
			sphereCollider.center = new Vector3(0, .53f, 0);

			var playerControl = character.AddComponent<PlayerControl>();
            
			var userInteraction = character.AddComponent<UserInteraction>();
            
			var ragdollController = character.AddComponent<PlayerRagdollController>();

			// GameObject.Find returns only active objects, so this relies on the built character's
			// hips being the active object with that name; the selection view was deactivated just
			// above.
			GameObject hips = GameObject.Find("DEF-hips");
			userInteraction.hips = hips.transform;
            
			// A trigger box on the hips, tagged "Player", is added alongside the sphere collider
			// on the root.
			var handlerCollider = hips.AddComponent<BoxCollider>();
			handlerCollider.isTrigger = true;
            
			hips.GetComponent<BoxCollider>().center = new Vector3(-0.03128238f, 0.02426309f, 0.04185567f);
			hips.GetComponent<BoxCollider>().size = new Vector3(0.4481778f, 0.450682f, 0.3898086f);

			hips.tag = "Player";

			Camera.main.GetComponent<CameraFollowPlayer>().player = character.GetComponent<PlayerControl>();

			// The selection is cleared only after the build, because the name was needed above.
			Selector.instance.ClearNameSelected();
			
			GameController.instance.Go();
		}
		else
		{
			loadingBar.gameObject.SetActive(false);
			goButtonText.gameObject.SetActive(true);
		}
		// Reached on both branches, so the guard and block panel are released whether or not a
		// character was selected.
		startGameProcess = false;
		blockPanel.gameObject.SetActive(false);
		yield return null;
	}

    public void OnSettingsButtonPressed()
	{
		GameManager.instance.ChangeGameState(GameState.Settings);
	}

	public void OnCustomButtonPressed()
	{
		if (Selector.instance.GetNameSelected() != string.Empty)
		{
			GameManager.instance.ChangeGameState(GameState.CustomizationCharacterState);
		}
	}

	public void OnShopButtonPressed()
	{
		GameManager.instance.ChangeGameState(GameState.ShoppingState);
	}

	public void OnMissionButtonPressed()
	{
		if (Selector.instance.GetNameSelected() != string.Empty)
		{
			GameManager.instance.ChangeGameState(GameState.Missions);
		}
	}

	private void OnLevelWasLoaded()
	{
		// Each trigger is reset right after use, so a later scene load does not repeat it.
		if (GameManager.instance.replayTrigger)
		{
			StartCoroutine(DelayedStart());
			GameManager.instance.replayTrigger = false;
		}

		if (GameManager.instance.shopTrigger)
		{
			OnShopButtonPressed();
			GameManager.instance.shopTrigger = false;
		}
	}

	/// <summary>
	/// Replay start: sets the start guard, shows the blackout for half a second, then starts the
	/// run without the Go button's extra wait.
	/// </summary>
	private IEnumerator DelayedStart()
	{
		if (startGameProcess == false)
		{
			blackOutObject.SetActive(true);
			startGameProcess = true;
			blockPanel.gameObject.SetActive(true);
			yield return new WaitForSeconds(.5f);
			blackOutObject.SetActive(false);
			StartCoroutine(StartGame(false));
		}
	}

	public void OnOpenSharePopupWindow()
	{
		StartCoroutine(TakeScreenshot());
	}

	private IEnumerator TakeScreenshot()
	{
	 
		// The canvas is hidden so the UI stays out of the capture, and WaitForEndOfFrame lets the
		// frame finish rendering before ScreenShotMaker reads it.
		sharePopupController.gameObject.SetActive(true);
		canvas.enabled = false;
		yield return new WaitForEndOfFrame();

		byte[] bytes = ScreenShotMaker.MakeScreenShot();
		
		canvas.enabled = true;
		// Turning the popup off and on again re-runs its OnDisable and OnEnable before the preview
		// bytes are set.
		sharePopupController.gameObject.SetActive(false);
		sharePopupController.gameObject.SetActive(true);
		sharePopupController.SetPreview(bytes);
	}

	public void OnShowMagicBoxPrizesButtonPressed()
	{
		prizesPopupController.gameObject.SetActive(true);
	}

    public void OnSelectUpButtonPressed()
    {
        Debug.Log("Select up");
        ObjectsMoveView.instance.MoveNext();
    }

    public void OnSelectDownButtonPressed()
    {
        Debug.Log("Select down");
        ObjectsMoveView.instance.MovePrev();
    }

	public void ShowNotification(bool value)
	{
		// The notification is not shown while a replay start is pending.
		if (!GameManager.instance.replayTrigger)
		{
			notificationUI.SetActive(value);
		}
    }

    public void OnDontShowRatePopupNotification()
    {
        PopupMessageManager.DisableRatePopupNotification();
    }
}
