/*
 * Animated loading indicator that lights one image at a time. Every 0.3 seconds the lit image gets
 * the disable sprite and the next one gets the enable sprite, wrapping back to the first. The
 * "Load images" context menu fills the list from the child objects' Image components.
 */
using Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour
{
    [SerializeField]
    private Sprite enableSprite;
    [SerializeField]
    private Sprite disableSprite;

    private float nextToggleSpriteEvent = 0;

    /// <summary>
    /// The next toggle time starts at 0, so the first FixedUpdate toggles straight away.
    /// </summary>
    private bool allowToggleSprite { get { return Time.time >= nextToggleSpriteEvent; } }

    [SerializeField]
    private List<Image> images = new List<Image>();
    private int currentIndex = 0;

    [ContextMenu("Load images")]
    public void LoadChildImages() {
        images.Clear();
        foreach(Transform child in transform) {
            Image img = child.GetComponent<Image>();
            if (img != null) {
                images.Add(img);
            }
        }
    }

    void FixedUpdate()
    {
        if (allowToggleSprite)
        {
            images[currentIndex].sprite = disableSprite;

            // With 4 images the lit index runs 0, 1, 2, 3, 0.
            if (currentIndex < images.Count - 1)
            {
                currentIndex++;
            }
            else
            {
                currentIndex = 0;
            }

            images[currentIndex].sprite = enableSprite;

            nextToggleSpriteEvent = Time.time + 0.3f;
        }
    }
}
