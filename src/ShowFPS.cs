/*
 * Sets the application's target frame rate on Awake and optionally shows the rate, from the last
 * unscaled frame time, in a top-right box.
 */
using UnityEngine;
using System;

public class ShowFPS : MonoBehaviour {
    [SerializeField] private bool showFramerate;
    [SerializeField] private int targetFramerate = 30;

    private void Awake() {
        Application.targetFrameRate = targetFramerate;
    }

    private void OnGUI() {
        if(!showFramerate) {
            return;
        }
        GUI.Box(new Rect(Screen.width - 110, 10, 100, 50), Convert.ToInt32(1.0f / Time.unscaledDeltaTime).ToString());
    }
}
