/// <summary>
/// Kinds of prize a case can hold.
/// </summary>
public enum PrizesID
{
	JACKPOT,
	HP,
	SHIELD,
	STARS,
	STARS_BASIC,
	MODIFER
}
