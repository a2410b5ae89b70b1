/*
 * Sets the glasses toggle icon, using the on sprite when Setup gets true and the off sprite
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlassButton : MonoBehaviour
{
    public Sprite toggleOn;
    public Sprite toggleOff;
    public Image toggeImge;
    public void Setup(bool value)
    {
        toggeImge.sprite = value ? toggleOn : toggleOff;
    }
}
