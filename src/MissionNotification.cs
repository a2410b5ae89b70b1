/*
 * Shows a mission notification by setting the prize text and restarting the Notification animation
 * from its first frame on layer 0.
 */
using MissionSystem;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class MissionNotification : MonoBehaviour {

    [SerializeField]
    private Animator a;
    [SerializeField]
    private Text prizeText;

    public void Setup (string text)
    {
        prizeText.text = text;
        a.Play("Notification", 0, 0);
    }
}
