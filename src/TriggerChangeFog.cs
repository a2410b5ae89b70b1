/*
 * Fades the scene fog colour once, the first time the player enters this trigger.
 */
using UnityEngine;
using System.Collections;

public class TriggerChangeFog: MonoBehaviour {

    [SerializeField]
    private bool inverse = false;

    [SerializeField]
    private Color defaultFogColor;
    [SerializeField]
    private Color targetFogColor;

    private bool onTriggerEnterCall;

    void OnTriggerEnter(Collider collider)
    {
        if (!onTriggerEnterCall)
        {
            if (collider.tag == "Player")
            {
                onTriggerEnterCall = true;
                StartCoroutine(changeFogColorTo());
            }
        }
    }


    /// <summary>
    /// Adds 0.01 per frame, so the fade takes 100 frames regardless of frame rate.
    /// </summary>
    private IEnumerator changeFogColorTo()
    {
        float currentValue = 0f;
        while (currentValue < 1f)
        {
            currentValue += 0.01f;
            currentValue = Mathf.Clamp01(currentValue);
            // By default the fade runs from the target colour back to the default colour; with
            // inverse set, it runs from the default colour to the target.
            RenderSettings.fogColor = Color.Lerp(defaultFogColor, targetFogColor, inverse ? currentValue : 1f - currentValue);
            yield return null;
        }
    }
}
