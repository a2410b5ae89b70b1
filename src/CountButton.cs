/*
 * Puts a given string, such as a count, into a serialized Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountButton : MonoBehaviour
{
    [SerializeField] protected Text text;

    public void SetText(string text)
    {
        this.text.text = text;
    }

}
