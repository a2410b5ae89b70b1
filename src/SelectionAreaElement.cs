/*
 * Switches one image between its base sprite and a highlight sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectionAreaElement {
	[SerializeField] Image targetImage;
	[SerializeField] Sprite baseSprite;
	[SerializeField] Sprite overrideSprite;

	public void SetActive(bool value) {
		targetImage.sprite = value ? overrideSprite : baseSprite;
	}
}
