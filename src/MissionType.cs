/// <summary>
/// Kind of the current mission; the value is what SaveLoadData stores.
/// </summary>
public enum MissionType
{
	Collect = 0,
	Run = 1
}
