/*
 * Tab-style highlighting: the selected button gets the selected colour and is raised above the
 * background, while the other buttons are tinted and stay below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonSlibController : MonoBehaviour {

	public Image[] buttons;
	public Transform backGround;

	public Color selectedColor;
	public Color deselectedColor;

	[Header("Reset as last sibling OnEnable")]
    public Transform firstSlib;

    public Transform rootaS;

    void Start()
    {
        // Start runs after the first OnEnable, so on first activation the last child of rootaS
        // ends up selected.
        SetSlib(rootaS.GetChild(rootaS.childCount - 1));
    }

    void OnEnable() {
		if (firstSlib)
			SetSlib( firstSlib );
	}

	public void SetSlib( Transform t ) {

		backGround.SetAsLastSibling();

		foreach (var button in buttons) {
			if (button.transform == t) {
				// The background was moved last a moment ago, so this button now draws over it.
				t.SetAsLastSibling();
				button.color = selectedColor;
			}
			else	
				button.color = deselectedColor;
		}
	}
}
