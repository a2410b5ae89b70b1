/*
 * Pairs a game state with a UI object. UpdateState shows the object only when the target state
 * equals its own state and hides it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class GameStateUIObject {
    [SerializeField]
    private GameState gameState;
    [SerializeField]
    private GameObject uiGameObject;

    public void UpdateState(GameState targetGameState)
    {
        uiGameObject.SetActive(gameState == targetGameState);
    }
}
