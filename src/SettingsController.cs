/*
 * Settings panel that keeps the music and sound icons in step with GameManager's flags and opens
 * external pages through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

	[SerializeField] Sprite musicOffSprite;
	[SerializeField] Sprite musicOnSprite;
	[SerializeField] Sprite soundsOffSprite;
	[SerializeField] Sprite soundsOnSprite;

	[SerializeField] Image musicImage;
	[SerializeField] Image soundImage;

	void OnEnable () {
		musicImage.sprite = GameManager.instance.isMusicEnabled ? musicOnSprite : musicOffSprite;
		soundImage.sprite = GameManager.instance.isSoundsEnabled ? soundsOnSprite : soundsOffSprite;
	}

	public void OnToggleMusicPressed () {
		// Reads the flag back after toggling instead of flipping the icon locally, so the icon
		// always matches GameManager.
		GameManager.instance.TogglMusic();
		musicImage.sprite = GameManager.instance.isMusicEnabled ? musicOnSprite : musicOffSprite;
	}

	public void OnToggleSoundsPressed () {
		GameManager.instance.TogglSounds();
		soundImage.sprite = GameManager.instance.isSoundsEnabled ? soundsOnSprite : soundsOffSprite;
	}

	public void CloseButton () {
		gameObject.SetActive(false);
	}

	public void OpenPrivacy() {
		Application.OpenURL("http://www.studio.example/private_policy.html");
	}

	public void OpenTerms() {
		Application.OpenURL("http://www.studio.example/terms_of_use.html");
	}

	public void OpenBros() {
		Application.OpenURL("http://www.studio.example/");
	}

	public void OpenEldaRel() {
		Application.OpenURL("http://label.example/");
	}

	public void OpenRateLink() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.runnergame");
	}
}
