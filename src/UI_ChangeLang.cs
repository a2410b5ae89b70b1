/*
 * Draws a full-width bottom button labelled with the current language code. Each press advances
 * currentLang, wrapping to 0 after the last entry, and reloads that language.
 */
using UnityEngine;

public class UI_ChangeLang : MonoBehaviour {

    [SerializeField]
    string[] lang;
    int currentLang;
	
    void Start()
    {
    }
	
    void Update()
    {}

    void OnGUI()
    {
        if (GUI.Button (new Rect (0, Screen.height - 50, Screen.width, 50), lang[currentLang])) {
            if (currentLang < lang.Length - 1)
                currentLang++;
            else
                currentLang = 0;
            Localization.LocalizationManager.LoadLocalization (lang [currentLang]);
        }
    }
}
