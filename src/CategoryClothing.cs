/// <summary>
/// Clothing categories; the value is the index into a character's cloth config.
/// </summary>
public enum CategoryClothing
{
	Head,
	Body,
	Legs,
	Shose
}
