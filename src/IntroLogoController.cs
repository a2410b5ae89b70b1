/*
 * Intro sequence: Start begins loading the main scene in the background but holds its activation.
 * FixedUpdate shows one logo image at a time, with its alpha driven by the fade curve, and a click
 * jumps straight to the next logo. When the last logo's time runs out, scene activation is
 * allowed. LogoImage is a serializable helper that sets one color on a group of images.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class LogoImage {
    [SerializeField]
    private Image[] logoImages;

    public void SetColor(Color c)
    {
        foreach (Image current in logoImages)
        {
            current.color = c;
        }
    }
}

public class IntroLogoController : MonoBehaviour {
    [SerializeField]
    private Image[] logoImages;
    [SerializeField]
    private AnimationCurve imageFadeCurve;

    private float timer = 0;
    private int currentImageIndex = 0;
    [SerializeField]
    [Range(1, 10)]
    private float imageShowTime = 1f;
    private AsyncOperation loadMainSceneAsync;
    [SerializeField]
    private string mainSceneName = "Main";
    void Awake()
    {
    }

    void Start () {
        loadMainSceneAsync = Application.LoadLevelAsync(mainSceneName);
        loadMainSceneAsync.allowSceneActivation = false;
    }

    void FixedUpdate() {
        // A click pushes the timer past the show time, so the same step advances to the next logo.
        if (Input.GetMouseButtonDown(0)) {
            timer = imageShowTime + Time.fixedDeltaTime;
        } else {
            timer += Time.fixedDeltaTime;
        }
		
        if (timer > imageShowTime) {
            timer = 0;

            // After the last logo, each timeout only keeps activation on. With 3 logos and a show
            // time of 1, activation is allowed after about 3 seconds without clicks.
            if (currentImageIndex < logoImages.Length - 1) {
                currentImageIndex++;
            } else {
                loadMainSceneAsync.allowSceneActivation = true;
            }
        }

        // Only the current logo shows, faded in and out by the curve over its show time.
        for (int i = 0; i < logoImages.Length; i++) {
            Color c = logoImages[i].color;
            // The timer is reset to 0 before it goes past the show time, so the curve is sampled
            // between 0 and 1.
            c.a = i == currentImageIndex ? imageFadeCurve.Evaluate(timer / imageShowTime) : 0f;
            logoImages[i].color = c;
        }
    }
}
