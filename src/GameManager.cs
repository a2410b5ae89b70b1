/*
 * A persistent singleton that owns the game state machine and audio settings. ChangeGameState
 * allows some transitions only from certain states, and the private state setter invokes
 * OnGameStateChangeEvent with the old and new states before storing the new one. Setting GameOver
 * to true finalizes run missions once per run. Music and sound toggles are saved in PlayerPrefs as
 * 1 or 0 and default to on. Entering play from launch or the shop starts loading the Main scene in
 * the background, held back until SetAllowToLoadLevel is called.
 */
using UnityEngine;


public class GameManager : MonoBehaviour
{

    private static GameManager _instance;


    public static GameStateChangeEvent OnGameStateChangeEvent = new GameStateChangeEvent();

	public bool replayTrigger;
	public bool shopTrigger;

    public bool isMusicEnabled
    {
        get;
        private set;
    }

    public bool isSoundsEnabled
    {
        get;
        private set;
    }

    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }
    
    private GameState _state;
    public GameState state
    {
        get { return _state; }
        // The event fires before _state changes, so a listener that reads state during the
        // callback still sees the old value.
        private set
        {
            OnGameStateChangeEvent.Invoke(_state, value);

            _state = value;
        }
    }

    [SerializeField]
    private bool m_gameOver = false;
    public bool GameOver
    {
        get
        {
            return m_gameOver;
        }
        set
        {
            // Mission updates run only on the false-to-true change; setting true again does not
            // count a second crash.
            if (value && (value != m_gameOver))
            {
                int distance = Mathf.RoundToInt(GameController.instance.distance.getValue);
                // The distance and jump missions are credited, at exactly their target, only if
                // this run met the target.
                int distanceTarget = MissionSystem.Mission.GetMission(MissionSystem.Types.RunDistance).targetProgress;
                if (distance >= distanceTarget)
                {
                    MissionSystem.Mission.SetMissionProgress(MissionSystem.Types.RunDistance, distanceTarget);
                }
                int jumps = Mathf.RoundToInt(GameController.instance.jumps.getValue);
                int jumpTarget = MissionSystem.Mission.GetMission(MissionSystem.Types.Jump).targetProgress;
                if (jumps >= jumpTarget)
                {
                    MissionSystem.Mission.SetMissionProgress(MissionSystem.Types.Jump, jumpTarget);
                }

                MissionSystem.Mission.IncrementMissionProgress(MissionSystem.Types.GetCrash);

			}
			
            m_gameOver = value;
        }
    }

    public GameState GetGameState()
    {
        return state;
    }

    public void ChangeGameState(GameState s)
    {
		switch (s) {
		case GameState.LaunchState:
			state = s;
			break;
		case GameState.GameState:
			if (state == GameState.LaunchState || state == GameState.ShoppingState) {
				// Entering play from launch or the shop starts loading the Main scene in the background.
				SetAsyncLoading();
			}
			// Play can be entered only from Launch, Shopping or Pause; any other request is
			// ignored.
			if (state == GameState.LaunchState || state == GameState.ShoppingState || state == GameState.Pause) {
				state = s;
			}
			break;

        case GameState.CustomizationCharacterState:
			// Customization opens only from the launch state.
			if (state == GameState.LaunchState ) {
				state = s;
			}
            break;

        case GameState.ShoppingState:
			state = s;
            break;

		case GameState.Pause:
			state = s;
			break;
		case GameState.Settings:
			state = s;
			break;
		case GameState.Missions:
			state = s;
			break;
		default:
			break;
		}
    }

    

    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this.gameObject);
        }

        if (PlayerPrefs.HasKey("music_enabled"))
        {
            isMusicEnabled = PlayerPrefs.GetInt("music_enabled") == 1 ? true : false;
        }
        else
        {
            isMusicEnabled = true;
        }

        if (PlayerPrefs.HasKey("sounds_enabled"))
        {
            isSoundsEnabled = PlayerPrefs.GetInt("sounds_enabled") == 1 ? true : false;
        }
        else
        {
            isSoundsEnabled = true;
        }
        // Sound settings mute everything through the global listener volume; music is switched
        // separately by enabling its audio source.
        AudioListener.volume = isSoundsEnabled ? 1 : 0f;

        SetMusic(isMusicEnabled);
    }

	public AudioSource source;

    public void TogglMusic()
    {
        isMusicEnabled = !isMusicEnabled;
        PlayerPrefs.SetInt("music_enabled", isMusicEnabled == true ? 1 : 0);
        SetMusic(isMusicEnabled);
    }

    public void TogglSounds()
    {
        isSoundsEnabled = !isSoundsEnabled;
        PlayerPrefs.SetInt("sounds_enabled", isSoundsEnabled == true ? 1 : 0);
        AudioListener.volume = isSoundsEnabled ? 1 : 0f;
    }

    private void SetMusic(bool value)
    {
        // Needs an AudioSourceController in the scene when this is called.
        FindObjectOfType<AudioSourceController>().getAudioSource.enabled = value;
    }

    void Start()
    {
        // Setting the state here fires the change event once, from the default state value to
        // LaunchState.
        state = GameState.LaunchState;
    }

    void OnLevelWasLoaded(int level)
    {
		// Every scene load puts the game back in LaunchState and notifies listeners.
		state = GameState.LaunchState;
	}
	private AsyncOperation asyncLoading;

	private void SetAsyncLoading() {
		Debug.Log ("Async loading started");
		asyncLoading = Application.LoadLevelAsync ("Main");
		asyncLoading.allowSceneActivation = false;
	}

	public void SetAllowToLoadLevel() {
		// Works only after SetAsyncLoading has run; before that, asyncLoading is null.
		asyncLoading.allowSceneActivation = true;
	}

}
