/*
 * Pause screen controller. On enable it fills the mission title, task, progress and prize texts,
 * each only if its field is assigned. The prize shown is three quarters of the mission's numeric
 * indicator, rounded, so 200 shows 150. Resume hides the first child and starts a 3-second
 * countdown. When the countdown ends, the child is shown again and CanvasUI.OnPauseButtonPressed
 * is called. Leave returns to the launch state and allows a level load.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class MissionController : MonoBehaviour {
    [SerializeField]
    private Text missionTitleText;
    [SerializeField]
    private Text missionTaskText;
    [SerializeField]
    private Text missionProgressText;
    [SerializeField]
    private Text prizeText;
    [SerializeField]
    private CoundownController coundownController;
    [SerializeField]
    private SettingsController pauseSettings;

    private bool resumeButtonTimeout = false;
    private float timer;

    private void OnEnable()
    {
        if (missionTitleText)
        {
            missionTitleText.text = GameController.instance.currentMission.GetMissionType().ToString();
        }

        if (missionTaskText)
        {
            missionTaskText.text = GameController.instance.currentMission.GetTask();
        }
        
        if (missionProgressText)
        {
            missionProgressText.text = "Progress:  " + GameController.instance.currentMission.GetProgress().ToString();
        }

        if(prizeText)
        {
            prizeText.text = Mathf.RoundToInt(GameController.instance.currentMission.GetNumericIndicator() * 0.75f).ToString();
        }
    }

    void Update() {
        // Without a countdown controller, Update does nothing, including the Escape check.
        if (!coundownController) {
            return;
        }

        if (resumeButtonTimeout) {
            // Unscaled time keeps the countdown running whatever Time.timeScale is set to.
            timer -= Time.unscaledDeltaTime;
            coundownController.SetTime(timer);

            if (timer <= 0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                coundownController.gameObject.SetActive(false);
                resumeButtonTimeout = false;
                transform.root.GetComponent<CanvasUI>().OnPauseButtonPressed();
            }
        }
        // Escape resumes only in the Pause state, and only while neither the settings panel nor
        // the countdown is showing.
        if (GameManager.instance.state == GameState.Pause && Input.GetKeyDown(KeyCode.Escape) && !pauseSettings.gameObject.activeSelf && !coundownController.gameObject.activeSelf)
        {
            OnResumeButtonPressed();
        }
    }

    public void OnLeaveButtonPressed()
    {
        GameManager.instance.ChangeGameState(GameState.LaunchState);
        Time.timeScale = 1;
        GameManager.instance.SetAllowToLoadLevel();
    }
    
    public void OnResumeButtonPressed()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        coundownController.gameObject.SetActive(true);
        timer = 3;
        resumeButtonTimeout = true;
    }

    public void OnOpenSettingsButton()
    {
        pauseSettings.gameObject.SetActive(true);
    }
}
