/// <summary>
/// The screens and phases of the game that GameManager switches between.
/// </summary>
public enum GameState
{
	LaunchState,
	GameState,
	CustomizationCharacterState,
	ShoppingState,
	Pause,
	Settings,
	Missions,
	GameOver
}
