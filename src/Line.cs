/// <summary>
/// The three running lanes, at x -2, 0 and 2.
/// </summary>
public enum Line
{
	left,
	center,
	right
}
