/// <summary>
/// The move a tutorial trigger asks for; shield (4) is the double tap.
/// </summary>
public enum TutorialTriggerDirection
{
	left,
	right,
	up,
	down,
	shield
}
