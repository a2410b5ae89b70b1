/*
 * Holds the player's run and profile state: coins, keys, shields, cases and distances are kept in
 * SecureInt and SecureFloat wrappers, saved through SaveLoadData and announced through static
 * UnityEvents so the UI can refresh. It listens to GameManager state changes to reset per-run
 * counters when play starts, and to report and save the best distance on pause and on return to
 * launch. Distance and coin updates also advance the current mission. On success, the mission pays
 * 75% of its numeric indicator in coins and is replaced. Booster upgrades spend coins along a
 * fixed cost table and lengthen timer durations by 5 seconds, up to 30.
 */
using UnityEngine;
using MissionSystem;
using UnityEngine.Events;


public class GameController : MonoBehaviour
{
	public SecureFloat totalDistance;
	public SecureFloat maxDistance;
	public SecureFloat distance;
	public SecureFloat jumps;

	public SecureInt coins;
	public SecureInt coinsThisGame;
	public SecureInt star;
	public SecureInt key;
	public SecureInt shields;

	public SecureInt cases;
	public bool dailyModifer = false;

	public bool magnet;
	public bool shield;
	public bool constantShield;
	public bool modifier;
	public bool foundCaseInCurrentGame;
	public SecureInt casesThisGame;

	public float speed;

	public TimerMagnet t_magnet;
	public TimerShield t_shield;
	public TimerModifier t_modifier;
	public TimerConstantShield t_cShield;

	public Mission currentMission;


	public bool showDebugUI;

	public CaseViewController caseViewController;

    public int currentAttempt = 0;

    /// <summary>
    /// These events are static, so listeners can subscribe without a reference to the instance.
    /// </summary>
    public static UnityEvent OnCoinCountChanged = new UnityEvent();
    public static UnityEvent OnCoinThisGameCountChanged = new UnityEvent();
    public static UnityEvent OnKeysCountChanged = new UnityEvent();
    public static UnityEvent OnDistanceUpdated = new UnityEvent();
    public static UnityEvent OnShieldUpdated = new UnityEvent();
    public static UnityEvent OnPurchaseFailed = new UnityEvent();
    public static UnityEvent OnPurchaseSucceded = new UnityEvent();

    public static IntEvent OnMissionCompleted = new IntEvent();

    public System.TimeSpan doubleCoinsTimeSpan = new System.TimeSpan();
    public System.DateTime nextDoubleCoinsTime = System.DateTime.MinValue;

   

    /// <summary>
    /// Each run starts at startSpeed, and FixedUpdate raises speed by 0.03 per second, clamped to
    /// [17, 30]; going from 17 to 30 takes about 433 seconds of play.
    /// </summary>
    private float startSpeed = 17f;
	private float maxSpeed = 30f;   
  

    private static GameController _instance = null;
    public static GameController instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

    /// <summary>
    /// Limits max-distance saves to at most one per second of game time. canWriteMaxDistance
    /// becomes true once Time.time reaches the next allowed moment.
    /// </summary>
    private float nextWriteMaxDistanceEvent = 0;
    public bool canWriteMaxDistance
    {
        get { return Time.time >= nextWriteMaxDistanceEvent; }
    }

    /// <summary>
    /// value is the distance covered in one step. It is added to distance and totalDistance only
    /// while the player's squared speed is above 0.1, so a stopped player gains nothing.
    /// </summary>
    public void UpdateDistance(float value)
	{
		var dtmp = new SecureFloat(value);

		if (PlayerControl.sqrMagniture > 0.1f)
		{
			distance += dtmp;
			totalDistance += dtmp;			
			MissionSystem.Mission.SetMissionProgress(Types.RunDistanceTotal, Mathf.RoundToInt(totalDistance.getValue));
		}

		// The best distance in memory updates every time it is beaten, but the disk write is
		// throttled; the pause and launch handlers save the final value.
		if (distance.getValue > maxDistance.getValue)
		{
			maxDistance = new SecureFloat(distance.getValue);

            if (canWriteMaxDistance)
			{
				SaveLoadData.SaveMaxDistance(maxDistance.getValue);
                nextWriteMaxDistanceEvent = Time.time + 1f;
            }
			
		}

		// The Run mission gets the raw step value whether or not the movement check above passed.
		if (GameManager.instance.state == GameState.GameState && !GameManager.instance.GameOver && currentMission.GetMissionType() == MissionType.Run) {
			currentMission.SetProgress (value);
			if (currentMission.sucseed) {
				// The reward is 75% of the mission's indicator, rounded. For example, an indicator
				// of 1000 pays 750 coins, with no double-coin modifiers applied.
				int reward = (Mathf.RoundToInt (currentMission.GetNumericIndicator () * 0.75f));
				PlayerPrefs.SetInt ("MISSION_RUN", currentMission.GetNumericIndicator ());
				Debug.LogWarning ("MissionComleted");
				var coinsPrize = new SecureInt(reward);
				this.coins += coinsPrize;
				this.coinsThisGame += coinsPrize;
                OnCoinCountChanged.Invoke();
                OnCoinThisGameCountChanged.Invoke();
				SaveLoadData.SaveCoinsCount (this.coins.getValue);
				// The mission is replaced before OnMissionCompleted fires, so listeners already
				// see the new mission as currentMission.
				currentMission = GenerateMissions.Generate ();
                OnMissionCompleted.Invoke(reward);
			}
		}
        OnDistanceUpdated.Invoke();
	}

	void OnEnable()
	{
        GameManager.OnGameStateChangeEvent.AddListener(OnGameStateChanged);
	}

	void OnDisable()
	{
        GameManager.OnGameStateChangeEvent.RemoveListener(OnGameStateChanged);
	}

    /// <summary>
    /// Handles GameManager transitions. It runs before GameManager stores the new state, so it gets
    /// both states as arguments.
    /// </summary>
    private void OnGameStateChanged(GameState fromState, GameState toState)
    {
        // Only the launch-to-play transition resets per-run counters; resuming from Pause keeps
        // them.
        if (fromState == GameState.LaunchState && toState == GameState.GameState)
        {
            speed = startSpeed;

            coinsThisGame = new SecureInt(0);
            casesThisGame = new SecureInt(0);
            OnCoinThisGameCountChanged.Invoke();

            PlayerControl.allowSideMovement = true;
        }

        // Pausing reports the best distance and saves it without the one-second throttle.
        if (toState == GameState.Pause)
        {
            SocialObject.getInstance.ReportScore(Mathf.RoundToInt(maxDistance.getValue));

            SaveLoadData.SaveMaxDistance(maxDistance.getValue);
        }

        if (toState == GameState.GameState)
        {
            OnCoinThisGameCountChanged.Invoke();
        }

        // Returning to launch clears the attempt count and the ad flag. It also resets and saves
        // the current mission's progress, so unfinished progress does not carry into the next run.
        if (toState == GameState.LaunchState)
        {
            currentAttempt = 0;
            SaveMePopupController.adUsedThisGame = false;
            SocialObject.getInstance.ReportScore(Mathf.RoundToInt(maxDistance.getValue));

			currentMission.progress = 0;
			SaveLoadData.SaveMission (currentMission);
        }
    }


    /// <summary>
    /// Uses one stored shield, only when no constant shield is running, at least one shield is
    /// owned and no shield is already on.
    /// </summary>
    public void ActiveShield()
    {
        if (!constantShield && shields.getValue > 0 && !shield)
        {
            t_shield.Begin(t_shield.maxTime);
            UpdateShields(-1);
        }
    }


    /// <summary>
    /// Starts the 3-second constant shield without spending a stored shield.
    /// </summary>
    public void ActiveShieldCheat()
    {
        if (!shield)
        {
            Debug.Log("ConstantShield");
            t_cShield.Begin(3f);
        }
    }

    /// <summary>
    /// Each active modifier doubles the count, so both together multiply it by four (5 coins become
    /// 20). Negative counts spend coins, and both totals are clamped at zero.
    /// </summary>
    public void UpdateCoins(int count, bool useModifers)
    {
        if (useModifers)
        {
            count *= ((modifier ? 2 : 1) * (dailyModifer ? 2 : 1));
        }

        var countTemp = new SecureInt(count);
        coins += countTemp;
        if (coins.getValue < 0)
        {
            coins = new SecureInt(0);
        }
        coinsThisGame += countTemp;
        if (coinsThisGame.getValue < 0)
        {
            coinsThisGame = new SecureInt(0);
        }

        OnCoinCountChanged.Invoke();
        OnCoinThisGameCountChanged.Invoke();

        SaveLoadData.SaveCoinsCount(coins.getValue);

		// The Collect mission gets the count after multiplication.
		if (GameManager.instance.state == GameState.GameState && !GameManager.instance.GameOver && currentMission.GetMissionType() == MissionType.Collect) {
			currentMission.SetProgress (count);
			if (currentMission.sucseed) {
				int reward = (Mathf.RoundToInt (currentMission.GetNumericIndicator () * 0.75f));
				PlayerPrefs.SetInt ("MISSION_COLLECT", currentMission.GetNumericIndicator ());
				var coinsPrize = new SecureInt(reward);
				this.coins += coinsPrize;
				this.coinsThisGame += coinsPrize;
                OnCoinCountChanged.Invoke();
                OnCoinThisGameCountChanged.Invoke();
				SaveLoadData.SaveCoinsCount (this.coins.getValue);
				currentMission = GenerateMissions.Generate ();
                OnMissionCompleted.Invoke(coinsPrize.getValue);
			}
		}
    }

    /// <summary>
    /// casesThisGame rises by exactly one per call, whatever count is.
    /// </summary>
    public void UpdateCases(int count)
    {
        this.cases += new SecureInt(count);
        casesThisGame++;
        foundCaseInCurrentGame = true;
        SaveLoadData.SaveCasesCount(this.cases.getValue);
    }
    /// <summary>
    /// Keys are clamped at zero after the change, then announced and saved.
    /// </summary>
    public void UpdateKeys(int count)
    {
        Debug.LogWarning("Update life cnt");
        this.key += new SecureInt(count);
        if (key.getValue < 0)
        {
            key = new SecureInt(0);
        }
        OnKeysCountChanged.Invoke();
        SaveLoadData.SaveKeyCount(this.key.getValue);
    }
    /// <summary>
    /// There is no lower clamp here; ActiveShield checks that the count is above zero before
    /// passing -1.
    /// </summary>
    public void UpdateShields(int count)
    {
        shields += new SecureInt(count);
        OnShieldUpdated.Invoke();
        SaveLoadData.SaveShieldCount(shields.getValue);
    }

    /// <summary>
    /// Keeps one persistent instance and destroys later copies. The mission load below still runs
    /// on a copy, because Destroy takes effect at the end of the frame.
    /// </summary>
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

		currentMission = SaveLoadData.LoadMission ();
    }

	[ContextMenu ("RemovePalyerPrefs")]
	public void RemovePalyerPrefs() {
	}

	[ContextMenu ("RemoveTutorial")]
	public void RemoveTutorial() {
			SaveLoadData.DeletTutorial ();
	}

    // Use this for initialization
    void Start()
    {  
        // Restores persisted values. totalDistance comes from the RunDistanceTotal mission's
        // progress rather than a separate save.
        key = new SecureInt(SaveLoadData.LoadKeysCount());
        coins = new SecureInt(SaveLoadData.LoadCoinsCount());
        shields = new SecureInt(SaveLoadData.LoadShieldCount());
        maxDistance = new SecureFloat(SaveLoadData.LoadMaxDistance());
        cases = new SecureInt(SaveLoadData.LoadCasesCount());
		dailyModifer = SaveLoadData.LoadDailyModifer ();

        totalDistance = new SecureFloat(MissionSystem.Mission.GetMission(Types.RunDistanceTotal).progress);
        distance = new SecureFloat(0);
        jumps = new SecureFloat(0);
        casesThisGame = new SecureInt(0);
        coinsThisGame = new SecureInt(0);

        magnet = false;
        shield = false;
        modifier = false;

        // The booster array order is magnet, modifier, shield, matching SaveBoosters.
        int[] boosters = SaveLoadData.LoadBoosters();
        t_magnet.SetTime(boosters[0]);
        t_shield.SetTime(boosters[2]);
        Debug.Log(boosters[1].ToString());
        t_modifier.SetTime(boosters[1]);
       
    }

    /// <summary>
    /// Upgrades only below 30 seconds. It charges the cost for the current duration without
    /// modifiers, adds 5 seconds and saves, and returns false if the level is capped or coins are
    /// short.
    /// </summary>
    public bool UpdgradeMagnet()
    {
        if (t_magnet.maxTime < 30f)
        {
            int cost = GetNextCostByCurrentLevel(t_magnet.maxTime) ;
            if (coins.getValue >= cost)
            {
                Debug.Log("Magnet apgraded with " + cost.ToString() );
                UpdateCoins(-cost, false);
                t_magnet.SetTime(Mathf.FloorToInt(t_magnet.maxTime + 5f));
                SaveBoosters(); 
                return true;
            }
        }

        return false;
    }

    public bool UpdgradeShield()
    {
        if (t_shield.maxTime < 30f)
        {
            int cost = GetNextCostByCurrentLevel(t_shield.maxTime);
            if (coins.getValue >= cost)
            {
                Debug.Log("Shield apgraded with " + cost.ToString());
                UpdateCoins(-cost, false);

                t_shield.SetTime(Mathf.FloorToInt(t_shield.maxTime + 5f));
                SaveBoosters();
                return true;
            }
        }

        return false;
    }

    public bool UpdgradeModifer()
    {
        if (t_modifier.maxTime < 30f)
        {
            int cost = GetNextCostByCurrentLevel(t_modifier.maxTime);
            if (coins.getValue >= cost)
            {
                Debug.Log("Modifer apgraded with " + cost.ToString());
                UpdateCoins(-cost, false);

                t_modifier.SetTime(Mathf.FloorToInt(t_modifier.maxTime + 5f));
                SaveBoosters();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// level is round(current + 5) / 5 using integer division. For example, 0 gives level 1 (500),
    /// 10 gives level 3 (3000) and 25 gives level 6 (60000). Any level outside 1 to 6 costs 0.
    /// </summary>
    public static int GetNextCostByCurrentLevel(float currentLevel)
    {
        int level = (Mathf.RoundToInt(currentLevel + 5f) / 5);
        
        switch (level)
        {
            case 1:
                return 500;
            case 2:
                return 1000;
            case 3:
                return 3000;
            case 4:
                return 10000;
            case 5:
                return 30000;
            case 6:
                return 60000;
            default:
                break;
        }

        return 0;
    }

    /// <summary>
    /// Saves floored durations in the same magnet, modifier, shield order that Start reads.
    /// </summary>
    void SaveBoosters()
    {
        SaveLoadData.SaveBoosters(new int[3] { Mathf.FloorToInt(t_magnet.maxTime), Mathf.FloorToInt(t_modifier.maxTime), Mathf.FloorToInt(t_shield.maxTime) } );
    }


    /// <summary>
    /// Prepares a new run: reloads totalDistance from the mission, clears coinsThisGame and the
    /// GameManager triggers, and raises the stored run count, which starts at 1 when absent.
    /// </summary>
    public void Go()
    {
        totalDistance = new SecureFloat(MissionSystem.Mission.GetMission(Types.RunDistanceTotal).progress);

        Debug.LogWarning("go");
        coinsThisGame = new SecureInt(0);
         GameManager.instance.shopTrigger = false;
        GameManager.instance.replayTrigger = false;

        if (PlayerPrefs.HasKey("RUN_CNT"))
            PlayerPrefs.SetInt ("RUN_CNT", PlayerPrefs.GetInt ("RUN_CNT") + 1);
        else
            PlayerPrefs.SetInt ("RUN_CNT", 1);
       
        Debug.LogWarning ("Run count " + PlayerPrefs.GetInt ("RUN_CNT"));
    }

    /// <summary>
    /// Saves the current mission when this object is destroyed, including duplicate copies removed
    /// in Awake.
    /// </summary>
    void OnDestroy()
    {
        if (currentMission == null)
            Debug.LogError ("err");
        
        SaveLoadData.SaveMission (currentMission);
    }

    /// <summary>
    /// Each scene load clears per-run distance, jumps and booster flags.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        distance = new SecureFloat(0);
        jumps = new SecureFloat(0);
        magnet = false;
        shield = false;
        modifier = false;
    }
	
    /// <summary>
    /// Speed ramps only during play and holds still once the game is over.
    /// </summary>
    void FixedUpdate()
    {
		if (GameManager.instance.state == GameState.GameState) {
			if (GameManager.instance.GameOver) {
				return;
			}
			speed += (0.03f) * Time.fixedDeltaTime;
			speed = Mathf.Clamp (speed, startSpeed, maxSpeed);

		} else if (GameManager.instance.state == GameState.LaunchState) {

		}
    }

    /// <summary>
    /// Draws a debug overlay of coins, shields, best distance and mission when showDebugUI is set.
    /// </summary>
    void OnGUI()
    {
		if (!showDebugUI)
            return;
		        
        GUI.Label(new Rect(10, 100, 300, 20), "Coins  " + coins.ToString());
        GUI.Label(new Rect(10, 120, 300, 20), "Shields  " + shields.ToString());
        GUI.Label(new Rect(10, 140, 300, 20), "Best Distance  " + maxDistance.ToString());

		GUI.Label(new Rect(10, 180, 300, 20), "current mission  " + currentMission.ToString());
    }
}
