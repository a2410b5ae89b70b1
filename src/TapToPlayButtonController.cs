using UnityEngine;
using UnityEngine.Events;

public class TapToPlayButtonController : MonoBehaviour {
	bool m_pointerDown;
	Vector3 startPos = Vector3.zero;
	[SerializeField] private UnityEvent OnGoPressed = new UnityEvent();
	
	public void OnPointerDown() {
		m_pointerDown = true;
		startPos = Input.mousePosition;
	}

	public void OnPointerUp() {
		// A release within 20 px of the press counts as a tap and starts the game, unless a swipe
		// already flipped the carousel.
		if (m_pointerDown && (Input.mousePosition - startPos).magnitude < 20)
			Play();
		m_pointerDown = false;
	}

	void Update() {
		if (m_pointerDown) {
			Vector3 v = Input.mousePosition - startPos;
			// A horizontal drag over 20 px flips the carousel once; clearing m_pointerDown stops
			// repeats and the tap on release.
			if ((v.magnitude > 20) && Mathf.Abs(v.x) > Mathf.Abs(v.y))
			{
				// Swipe right goes to the previous object, swipe left to the next.
				if (v.x > 0)
					Right();
				else
					Left();

			}

		}
	}

	void Right() {
		m_pointerDown = false;
		ObjectsMoveView.instance.MovePrev();	
	}

	void Left() {
		m_pointerDown = false;
		ObjectsMoveView.instance.MoveNext();		
	}
	
	void Play() {
			OnGoPressed.Invoke();		
	}
}
