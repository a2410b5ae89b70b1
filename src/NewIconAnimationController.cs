/*
 * Shows a "new" badge until its button is first pressed, and saves a key on that press so the
 * badge stays hidden in later sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIconAnimationController : MonoBehaviour
{
    [SerializeField] private Image newIconImage;
    [SerializeField] private string key = "some_button_key";

    private void Start()
    {
        newIconImage.enabled = !SPlayerPrefs.HasKey(key);
    }

    public void OnButtonPressed()
    {
        // Any stored value works, because Start only checks that the key exists.
        SPlayerPrefs.SetString(key, key);
        // Fades the badge to transparent over 0.01 s with ignoreTimeScale set, so a paused time
        // scale does not hold the fade.
        newIconImage.CrossFadeAlpha(0, 0.01f, true);
    }
}
