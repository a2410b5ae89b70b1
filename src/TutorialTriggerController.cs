/*
 * Reports a direction cue to the tutorial controller when the player enters this trigger, and
 * reports the cue lost on the first exit.
 */
using UnityEngine;

public class TutorialTriggerController : MonoBehaviour
{
    [SerializeField]
    private TutorialTriggerDirection direction;

	[SerializeField]
	private TutorialController tutorialController;

	private bool triggerEnter;

    private bool triggerExit;

    private void OnTriggerEnter(Collider c)
    {
        if (triggerEnter)
        {
            return;
        }

        if (c.CompareTag("Player"))
        {
            triggerEnter = true;

            tutorialController.SetCurrentDirection(direction);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (triggerExit)
        {
            return;
        }

        // Any collider that leaves clears triggerEnter, so a later player entry reports the
        // direction again; triggerExit is never cleared, so the lost event fires at most once.
        triggerEnter = false;

        if (c.CompareTag("Player"))
        {

            triggerExit = true;

            tutorialController.SetLostDirection();
		}
	}
}
