/*
 * Immediate-mode GUI driven by the GameManager state. It shows cc and hides omv during
 * customization, does the reverse at launch, slows time to nearly zero on pause and restores
 * normal time during play.
 */
using UnityEngine;

public class UserInterface : MonoBehaviour
{
    public GameObject cc;
    public GameObject omv;

	/// <summary>
	/// Maps a clothing category to its previous and next Changes values and a label; unknown
	/// categories fall back to Body.
	/// </summary>
	void AddCategoryClothing(CategoryClothing category)
	{
		Changes pChange;
		Changes nChange;
		string label;
		switch (category)
		{
		case CategoryClothing.Body:
			pChange = Changes.pBody;
			nChange = Changes.nBody;
			label = "Body";
			break;
		case CategoryClothing.Head:
			pChange = Changes.pHead;
			nChange = Changes.nHead;
			label = "Head";
			break;
		case CategoryClothing.Legs:
			pChange = Changes.pLegs;
			nChange = Changes.nLegs;
			label = "Legs";
			break;
		case CategoryClothing.Shose:
			pChange = Changes.pShose;
			nChange = Changes.nShose;
			label = "Shose";
			break;
		default:
			pChange = Changes.pBody;
			nChange = Changes.nBody;
			label = "Body";
			break;
		}

	}

	/// <summary>
	/// Draws an X button that switches to state s. It reloads the ObjectsMoveView only when leaving
	/// customization for launch.
	/// </summary>
	void AddCloseButton(GameState s)
	{
		if (GUI.Button (new Rect (10,150,50,50), "X")) {
			if (GameManager.instance.GetGameState () == GameState.CustomizationCharacterState && s == GameState.LaunchState) {
                omv.GetComponent<ObjectsMoveView>().Reload();
            }
			GameManager.instance.ChangeGameState (s);
			
		}
	}

    void Awake()
    {
        
    }

    void Start()
    {
       
    }

    /// <summary>
    /// OnGUI can run several times per frame, so these SetActive calls and timeScale writes repeat
    /// on every pass while the state holds.
    /// </summary>
    void OnGUI()
    {
		if (GameManager.instance.GetGameState () == GameState.CustomizationCharacterState) {
			// Both objects must be assigned before either is toggled.
			if (omv != null && cc != null) {
                omv.SetActive(false);
                cc.SetActive(true);
			}
		}
		if (GameManager.instance.GetGameState () == GameState.LaunchState) {
			if (omv != null && cc != null) {
				omv.SetActive(true);
				cc.SetActive(false);
			}
			GUILayout.BeginArea(new Rect(10, 10,  Screen.width - 20, Screen.height));
            if (Selector.instance.GetNameSelected() != string.Empty)
            { 
               
            }

            GUILayout.EndArea();
		}
        if (GameManager.instance.GetGameState() == GameState.ShoppingState)
        {
           
		}
		if (GameManager.instance.GetGameState () == GameState.Pause) {
			// Pause uses a near-zero time scale rather than exactly zero.
			Time.timeScale = 0.00001f;
		}
		if (GameManager.instance.GetGameState () == GameState.GameState) {
			Time.timeScale = 1f;
			if (GameManager.instance.GameOver) { 
               

            }
		}
	}
}
