/*
 * One row in the missions list. Awake hides the reward text and prize button and fades the row in
 * from alpha 0. Setup reads the mission for a type and fills its name, description, reward,
 * progress bar, "progress/target" text and level segments. The prize button shows only when a
 * reward is waiting. Claiming adds the reward to the coins, calls GetCurrentReward, rebuilds the
 * row with Setup and floats a "+amount" label upward.
 */
using MissionSystem;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class MissionItemUI : MonoBehaviour {
    [SerializeField]
    private Text missionNameText;
    [SerializeField]
    private Text missionDescriptionText;
    [SerializeField]
    private Text missionRewardText;
    [SerializeField]
    private StatusBarController statusBar;
    [SerializeField]
    private Text statusBarProgressText;
    [SerializeField]
    private SegmentProgressBarController progressBar;
    [SerializeField]
    private GameObject getPrizeButton;
    [SerializeField]
    private CanvasGroup group;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Gradient rewardTextGradient;

    private Types missionType;
    private Vector2 rewarderTextOriginalPos;

    void Awake()
    {
        rewarderTextOriginalPos = rewardText.rectTransform.anchoredPosition;
        rewardText.gameObject.SetActive(false);
        getPrizeButton.SetActive(false);
        group.alpha = 0;
        // At 0.05 per frame the fade-in takes 20 frames.
        StartCoroutine(CrossFadeAlpha());
    }

    public void Setup(Types type)
    {
        switch (type)
        {
            case Types.RunDistance:
            case Types.Jump:
                // For these types the status bar is only ever hidden here, never shown again.
                statusBar.gameObject.SetActive(false);
                break;
        }
        MissionSystem.Mission mission = MissionSystem.Mission.GetMission(type);

        missionNameText.text = mission.info.name;
        missionDescriptionText.text = mission.description;
        // A pending reward shows its current value; otherwise the base reward is shown. A base
        // reward of 0 hides the whole reward area.
        missionRewardText.text = mission.hasReward ? mission.currentReward.ToString() : mission.reward.ToString();
        missionRewardText.transform.parent.gameObject.SetActive(mission.reward != 0);
        statusBar.SetAmount(mission.normalizedProgress);
        statusBarProgressText.text = mission.progress.ToString() + "/" + mission.targetProgress.ToString();
        progressBar.amount = mission.level;
        missionType = type;
        getPrizeButton.SetActive(mission.hasReward);
    }

    public void OnGetPrizeButtonPressed()
    {
        // The reward is read before GetCurrentReward is called, so the coins added match the value
        // that was on display.
        int awardValue = MissionSystem.Mission.GetMission(missionType).currentReward;
        GameController.instance.UpdateCoins(awardValue, false);
        MissionSystem.Mission.GetCurrentReward(missionType);
        Setup(missionType);
        ShowRewardText(awardValue.ToString());
    }

    private IEnumerator CrossFadeAlpha()
    {
        while (group.alpha < 1)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, 1, 0.05f);
            yield return null;
        }
    }

    private void ShowRewardText(string text)
    {
        // This also stops the fade-in if it is still running, along with any earlier reward
        // animation, so only one reward animation runs.
        StopAllCoroutines();
        StartCoroutine(ShowRewardTextCoroutine(text));
    }

    private IEnumerator ShowRewardTextCoroutine(string text)
    {
        rewardText.rectTransform.anchoredPosition = rewarderTextOriginalPos;
        rewardText.text = "+" + text;
        rewardText.gameObject.SetActive(true);
        // The timer runs from 1 to 0 over about one second. The label rises one unit per frame,
        // and its color goes through the gradient from end to start. It is then put back and
        // hidden.
        float timer = 1;
        while (timer > 0)
        {
            if (timer < 0)
            {
                timer = 0;
            }
            timer -= Time.deltaTime;
            rewardText.rectTransform.anchoredPosition += new Vector2(0, 1);
            rewardText.color = rewardTextGradient.Evaluate(timer);
            yield return null;
        }
        rewardText.rectTransform.anchoredPosition = rewarderTextOriginalPos;
        rewardText.gameObject.SetActive(false);
    }
}
