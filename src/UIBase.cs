/*
 * Subscriptions exist only between OnEnable and OnDisable, so a disabled component gets no
 * callbacks. Every handler is an empty virtual method, so a subclass overrides only the events it
 * needs.
 */
using UnityEngine;

/// <summary>
/// Base class for objects attached to GUI components (e.g. Text, Button etc.).
/// Adds handling for game state, coin, distance, popup, character and mission events.
/// </summary>
public class UIBase : MonoBehaviour {

	void OnEnable()
	{
        GameManager.OnGameStateChangeEvent.AddListener(OnGameStateChanged);
        GameController.OnCoinCountChanged.AddListener(OnUpdateCoinUI);
        GameController.OnCoinThisGameCountChanged.AddListener(OnUpdateCurrentCoinUI);
        GameController.OnDistanceUpdated.AddListener(OnUpdateDistanceUI);
        PopupMessageManager.OnRatePopupMessageEvent.AddListener(OnRatePopupMessage);
        Selector.OnChangeCharNameEvent.AddListener(OnCharNameChanged);
        GameController.OnMissionCompleted.AddListener(OnMissionCompleted);
	}

	void OnDisable()
	{
        // An exception from any of these removals is swallowed, and the removals after it in this
        // block are skipped.
        try{
            GameManager.OnGameStateChangeEvent.RemoveListener(OnGameStateChanged);
            GameController.OnCoinCountChanged.RemoveListener(OnUpdateCoinUI);
            GameController.OnCoinThisGameCountChanged.RemoveListener(OnUpdateCurrentCoinUI);
            GameController.OnDistanceUpdated.RemoveListener(OnUpdateDistanceUI);
            PopupMessageManager.OnRatePopupMessageEvent.RemoveListener(OnRatePopupMessage);
            Selector.OnChangeCharNameEvent.RemoveListener(OnCharNameChanged);
        }catch{}
        // Kept outside the try, so this listener is removed even when an earlier removal throws.
        GameController.OnMissionCompleted.RemoveListener(OnMissionCompleted);
    }

    protected virtual void OnMissionCompleted(int prize)
    {}
    protected virtual void OnCharNameChanged(string name)
    {}
	protected virtual void OnRatePopupMessage()
    {}
    /// <summary>
    /// Receives both the previous and the new state, so overrides can react to specific
    /// transitions.
    /// </summary>
    protected virtual void OnGameStateChanged(GameState fromState, GameState toState)
    {
        
    }
    protected virtual void OnUpdateCoinUI()
    {   
    }
    protected virtual void OnUpdateCurrentCoinUI()
    {
    }
    protected virtual void OnUpdateDistanceUI()
    {
    }

}
