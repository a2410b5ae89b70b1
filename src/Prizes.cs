/// <summary>
/// A prize drawn from a case: its kind and amount (-1 for MODIFER).
/// </summary>
public class Prizes
{
	public PrizesID id;
	public int amount;
}
