/// <summary>
/// A clothing item waiting to be bought: its "category@id" key, price, category and id.
/// </summary>
public struct Item
{
	public string toParse;
	public int cnt;
	public int category;
	public int id;
}
