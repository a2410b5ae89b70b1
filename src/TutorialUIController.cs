/*
 * Drives tutorial hints from TutorialController events. A direction change shows only the arrows
 * whose direction matches, or the double-tap hand for the shield step. A lost direction hides
 * everything, and passing the tutorial deactivates this object. Because subscriptions follow
 * OnEnable and OnDisable, the object stops receiving events once it is disabled. FixedUpdate works
 * only in the GameState state: it keeps the hand hidden outside the tutorial and, during the
 * shield step, shows it until the shield is on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialUIController : MonoBehaviour {

	[System.Serializable]
	class DirectionArrow{
		public Image[] images;
		public TutorialTriggerDirection direction;
	}

	[SerializeField]
	DirectionArrow[] arrows;

	[SerializeField]
	GameObject doubleTapHand;

	bool onTutorial;
	bool tutorialPassed;
	TutorialTriggerDirection currentDirection;

	void Start()
	{}

	void FixedUpdate()
	{
		if (GameManager.instance.state!=GameState.GameState)
			return;
		if (!onTutorial)
		{
			if (doubleTapHand.activeSelf)
				doubleTapHand.SetActive(false);
		}

		if (!onTutorial)
			return;
		if (currentDirection != TutorialTriggerDirection.shield)
			return;

		
		if (tutorialPassed)
		{
			if (doubleTapHand.activeSelf)
                doubleTapHand.SetActive(false);
		}
		if (!tutorialPassed)
		{
			// The hand is visible only while GameController reports no shield, so it hides as soon
			// as the shield flag turns true.
			if (GameController.instance.shield)
            {
				if (doubleTapHand.activeSelf)
	                doubleTapHand.SetActive(false);
            }
            else
            {
				if (!doubleTapHand.activeSelf)
	                doubleTapHand.SetActive(true);
            }
		}

	}

	void OnEnable()
	{
		TutorialController.OnChangeDirectionEvent.AddListener(HandleDirectionChange);
		TutorialController.OnLostDirectionEvent.AddListener(HandleLostDirection);
		TutorialController.OnTutorialPass.AddListener(HandleTutorialPass);
	}

	void OnDisable()
	{
		TutorialController.OnChangeDirectionEvent.RemoveListener(HandleDirectionChange);
		TutorialController.OnLostDirectionEvent.RemoveListener(HandleLostDirection);
		TutorialController.OnTutorialPass.RemoveListener(HandleTutorialPass);
	}

	void HandleDirectionChange(int direction)
	{
		if (!onTutorial)
			onTutorial = true;

		currentDirection = (TutorialTriggerDirection)direction;
		if (direction!=(int)TutorialTriggerDirection.shield)
		{
			if (doubleTapHand.activeSelf)
				doubleTapHand.SetActive(false);

			foreach (var a in arrows)
			{
				foreach (var i in a.images)
				{
					// An image is enabled only when its arrow's direction equals the new one, so a
					// change of direction also turns off the previous arrows.
					i.enabled = ((int)a.direction) == direction;
				}
			}
		}
		else
		{
			if (!doubleTapHand.activeSelf)
                doubleTapHand.SetActive(true);
		}
	}

	void HandleLostDirection()
	{
		if (doubleTapHand.activeSelf)
			doubleTapHand.SetActive(false);

		foreach (var a in arrows)
			foreach (var i in a.images)
				i.enabled = false;
	}

    void HandleTutorialPass()
    {
        tutorialPassed = false;
        onTutorial=false;
        gameObject.SetActive(false);
    }
}
