/*
 * Exit confirmation popup: yes quits the application, and no restores normal time scale and hides
 * the popup.
 */
using UnityEngine;

public class ExitGamePopupController : MonoBehaviour {
    public void OnYesButtonPressed()
    {
        Application.Quit();
    }

    public void OnNoButtonPressed()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}
