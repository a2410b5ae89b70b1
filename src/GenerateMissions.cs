using UnityEngine;

/// <summary>
/// Makes the next current mission.
/// </summary>
public static class GenerateMissions
{
	/// <summary>
	/// Collect or Run at random, 100 coins or 1000 m beyond the last completed target of that type.
	/// </summary>
	public static Mission Generate()
	{
		if (Random.Range(0, 2) == 0)
		{
			return new Mission(MissionType.Collect, PlayerPrefs.GetInt("MISSION_COLLECT") + 100, 0);
		}
		return new Mission(MissionType.Run, PlayerPrefs.GetInt("MISSION_RUN") + 1000, 0);
	}
}
