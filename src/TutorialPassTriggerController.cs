/*
 * Marks the tutorial as done when the player first enters this trigger: it saves progress, hides
 * the tutorial UI and ignores every later entry.
 */
using UnityEngine;

public class TutorialPassTriggerController : MonoBehaviour
{
    [SerializeField]
    private TutorialController tutorialController;

    private bool triggerEnter;

    private void OnTriggerEnter(Collider c)
    {
        if (triggerEnter)
        {
            return;
        }

        if (c.CompareTag("Player"))
        {
            SaveLoadData.SaveTutorial();
            tutorialController.SetTutorialPass();
            triggerEnter = true;
        }

    }
}
