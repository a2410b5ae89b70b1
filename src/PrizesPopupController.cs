/*
 * Prizes popup that hides itself when its close button is pressed or when Escape is pressed while
 * it is active.
 */
using UnityEngine;

public class PrizesPopupController : MonoBehaviour {
    public void OnCloseButtonPressed()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonPressed();
        }
    }
}
