/*
 * Share popup that draws a placeholder until a screenshot preview arrives, and forwards its
 * buttons to vkWrapper or SocialShare.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharePopupController : MonoBehaviour {


	public Texture gui;
	public Image preview;
	public RawImage previe2;

	public ControllerNew vkWrapper;
	public GUIStyle style;

    bool showPlaceholder = false;

    private void OnEnable() {
		showPlaceholder = true;
	}

	public void OnVkButtonPressed() {
		
		vkWrapper.Login();
	}

	public void OnInstagramButtonPressed() {
		SocialShare.PostScreenWithInstagram();
	}

	public void OnFBButtonPressed() {
		SocialShare.PostWithFacebook();
	}

	public void OnTwiiterButtonPressed() {
		SocialShare.PostScreenWithTwitter();
	}

	public void OnCloseButtonPressed() {
		gameObject.SetActive(false);
	}

	public void SetPreview(byte[] imageData) {
		// LoadImage resizes this 1×1 texture to the decoded image size.
		Texture2D tex = new Texture2D(1,1);
		tex.LoadImage(imageData);
		tex.Apply();

		previe2.texture = tex;

        // Clearing the flag stops OnGUI from drawing the placeholder over the preview.
        showPlaceholder = false;
    }

    private void OnGUI() {

		if (showPlaceholder) {
            int w = Screen.width;

            // A square as wide as the screen, anchored at the top-left.
            GUI.DrawTexture(new Rect(0, 0, w,w  ), gui);
        }
    }
}
