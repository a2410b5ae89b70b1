/*
 * Base popup for a lack of stars: close hides it, and buy does nothing here.
 */
using UnityEngine;

public class NeedMoreStarsPopupController : MonoBehaviour {
    public void OnCloseButtonPressed(){
        gameObject.SetActive(false);
    }

    public void OnBuyButtonPressed(){
    }
}
