/*
 * Shows or hides the rewards icon from the mission system's reward flag, and rechecks the flag
 * only when the object is enabled.
 */
using MissionSystem;
using UnityEngine;
using UnityEngine.UI;

public class MissionButtonControl : MonoBehaviour
{
    [SerializeField] private GameObject hasRewardsIcon;

    private void OnEnable()
    {
        hasRewardsIcon.SetActive(MissionSystem.Mission.hasRewards);
    }
}
