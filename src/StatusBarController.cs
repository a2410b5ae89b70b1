/*
 * SetAmount only stores the value; Update applies it as fill and gradient colour every frame, in
 * edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class StatusBarController : MonoBehaviour {
    [SerializeField] Image statusBar;
    [SerializeField][Range(0,1)] float amount;
	[SerializeField] Gradient barColor;

	void Update () {
        statusBar.fillAmount = amount;
		// Color follows the gradient at the same 0..1 position as the fill.
		statusBar.color = barColor.Evaluate(amount);
	}

	public void SetAmount(float value) {
		amount = value;
	}
}
