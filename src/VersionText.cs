/*
 * Writes the app version string into the Text on this object each time it is enabled, finding the
 * component once and caching it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    private Text text;
    
    Text getTextComponent
    {
        get
        {
            if (!text)
            {
                text = GetComponent<Text>();
            }
            return text;
        }
    }

    void OnEnable()
    {
        getTextComponent.text = AppVersion.getVersion;
    }
}
