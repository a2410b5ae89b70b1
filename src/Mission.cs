using Localization;
using UnityEngine;

/// <summary>
/// The run's current mission: collect a number of coins or run a distance. Not to be confused with
/// the stage missions of MissionSystem.Mission.
/// </summary>
public class Mission
{
	private MissionType type;
	private int target;

	public float progress;

	/// <summary>
	/// True once progress reaches the target.
	/// </summary>
	public bool sucseed
	{
		get { return progress >= target; }
	}

	public Mission(MissionType type, int target, int progress)
	{
		this.type = type;
		this.target = target;
		this.progress = progress;
	}

	public MissionType GetMissionType()
	{
		return type;
	}

	public int GetNumericIndicator()
	{
		return target;
	}

	public int GetProgress()
	{
		return Mathf.FloorToInt(progress);
	}

	/// <summary>
	/// Adds value to the progress.
	/// </summary>
	public void SetProgress(float value)
	{
		progress += value;
	}

	/// <summary>
	/// The localized task with its target, e.g. "Collect 300 stars" from MISSION_COLLECT.
	/// </summary>
	public string GetTask()
	{
		return LocalizationManager.GetText("MISSION_" + type.ToString().ToUpper()).Replace("#value#", target.ToString());
	}
}
