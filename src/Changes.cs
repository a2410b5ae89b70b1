/// <summary>
/// One step back (p) or forward (n) in a clothing category.
/// </summary>
public enum Changes
{
	pHead,
	nHead,
	pBody,
	nBody,
	pLegs,
	nLegs,
	pShose,
	nShose
}
