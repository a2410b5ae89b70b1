/*
 * Tracks per-type game missions, each holding a progress count, a level reached by passing staged
 * thresholds, and rewards earned on each level-up. InitSystem runs at load, creates a host object
 * with MissionComponent, and builds one Mission per enum value in ascending order, so
 * GetMission(type) finds the right entry only when the enum values run from zero without gaps.
 * Each Mission takes its thresholds and rewards from LoadMissionInfo and its saved state from
 * SPlayerPrefs, under key prefixes joined with the type name. Setting progress may raise the
 * level, fire the level-up event and save the changed fields; callers then claim rewards through
 * GetCurrentReward or GetCurrentRewardFromCollection.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Localization;
using UnityEngine.Events;

namespace MissionSystem
{
	public class Mission
	{
		private Types m_type;

		/// <summary>
		/// Cumulative count that is never reset on level-up, so every stage threshold is measured
		/// from zero.
		/// </summary>
		private int m_progress;
		/// <summary>
		/// Sum of rewards earned since the last ResetCurrentReward.
		/// </summary>
		private int m_currentReward;

		/// <summary>
		/// Number of stages passed, from 0 to stages.Length, and also the index of the next stage
		/// to reach.
		/// </summary>
		private int m_level;
		private MissionInfo m_info;

		/// <summary>
		/// One entry per level-up that has not been claimed, with the newest entry last.
		/// </summary>
		private List<int> m_currentRewardCollection = new List<int>();
		
		/// <summary>
		/// Shared by all missions and indexed by (int)type.
		/// </summary>
		private static List<Mission> m_missions = new List<Mission>();

		/// <summary>
		/// Each prefix gets the mission's type name appended, so every mission has its own saved
		/// slot.
		/// </summary>
		private static string MISSION_PROGRESS_KEY = "kGZoLjBrIj7G1QBpXVPNgfeywKAXwSailke2XvBsFwndXCaSZfbTeZQNay4l";
		private static string MISSION_LEVEL_KEY = "3QGyoFSYNepGcq7wlcEUqNMvIV19byIpQy7YmYLVSYsleIBEAPQqBFY1Z0y9";
		private static string MISSION_CURRENT_REWARD_KEY = "sqKHG2dsfds6cEUqNMvfhu4KHJGYEWIWONbgdVPNgfeywKSD23EWdsfsg1dl";
		private static string MISSION_CURRENT_REWARD_COLL_KEY = "ps7sDtVdWZN1iWtgpjdotjFSxXkEDTa9t6MnlXPYyGrwON2guVfMKAx8kLd9";

		/// <summary>
		/// Shared by all missions; the level-up event passes the type, the reward just added and
		/// the new level.
		/// </summary>
		private static MissionLevelUpEvent m_missionLevelUpEvent = new MissionLevelUpEvent();
		private static MissionEndedEvent m_missionEndedEvent = new MissionEndedEvent();

		public Types type { get { return m_type; } }
		public int progress {
			get { return m_progress; }
			// Only the next stage is checked, so one assignment raises the level at most once.
			// With RunDistance (stages 5000, 15000, 30000; rewards 1000, 5000, 10000) at level 0,
			// setting 16000 passes 5000: the level becomes 1 and 1000 is added. The 15000 stage is
			// checked only on the next assignment.
			set
			{
				m_progress = value;
				// Once every stage is passed, progress is pinned to the final threshold, for
				// example 30000 for RunDistance.
				if (m_level == m_info.stages.Length)
				{
					m_progress = m_info.stages[m_level - 1];
				}
				// The first condition keeps m_level a valid index into stages before it is read.
				if (m_level <= m_info.stages.Length - 1 && progress >= m_info.stages[m_level])
				{
					m_level++;
					// After the increment, m_level - 1 is the index of the stage just passed,
					// whose reward is paid.
					int addedReward = m_info.rewards[m_level - 1];
					m_currentReward += addedReward;
					m_currentRewardCollection.Add(addedReward);
					// Listeners run before the new state is written to SPlayerPrefs.
					m_missionLevelUpEvent.Invoke(type, addedReward, m_level);
					SaveMissionLevel(type, m_level);
					SaveMissionProgress(type, m_progress);
					SaveMissionCurrentReward(type, m_currentReward);
					// The reward collection is written only here and by no other save call in this
					// class.
					SaveMissionCurrentRewardCollection(type, m_currentRewardCollection);
				}
			}
		}
		public bool hasReward { get { return m_currentReward > 0; } }
		public bool hasRewardInCollection { get { return m_currentRewardCollection.Count > 0; } }
		public int currentReward { get { return m_currentReward; } }
		/// <summary>
		/// Returns the newest entry without removing it; check hasRewardInCollection first, because
		/// an empty list makes the index -1.
		/// </summary>
		public int currentRewardInRewardCollection { get { return currentRewardCollection[currentRewardCollection.Count - 1]; } }
		public List<int> currentRewardCollection { get { return m_currentRewardCollection; } }

		/// <summary>
		/// Clears only the summed reward; the collection and the saved value are left as they are.
		/// </summary>
		public void ResetCurrentReward()
		{
			m_currentReward = 0;
		}

		/// <summary>
		/// Reward for reaching the next stage, or 0 once every stage is passed.
		/// </summary>
		public int reward
		{
			get
			{
				if (m_level < m_info.stages.Length)
				{
					return m_info.rewards[m_level];
				}
				return 0;
			}
		}
		public int minValue { get { return 0; } }
		/// <summary>
		/// Threshold of the next stage; once complete it returns progress itself, which makes
		/// normalizedProgress 1.
		/// </summary>
		public int targetProgress
		{
			get
			{
				if (m_level < m_info.stages.Length)
				{
					return m_info.stages[m_level];
				}
				return progress;
			}
		}
		/// <summary>
		/// Progress is cumulative, so the ratio runs from 0 toward the next absolute threshold. For
		/// example, 6000 at level 1 gives 6000 / 15000 = 0.4 for RunDistance.
		/// </summary>
		public float normalizedProgress { get { return (float)(progress - minValue) / (float)(targetProgress - minValue); } }
		public int level { get { return m_level; } }
		/// <summary>
		/// Fills the #value# placeholder with the next threshold; completed missions show the
		/// localized MISSION_COMPLETE text.
		/// </summary>
		public string description {
			get
			{
				if (m_level < info.stages.Length)
				{
					return info.description.Replace("#value#", info.stages[m_level].ToString());
				}
				return LocalizationManager.GetText("MISSION_COMPLETE");
			}
		}
		public MissionInfo info { get { return m_info; } }

		/// <summary>
		/// Sums the levels of all missions, so it counts stages passed rather than whole missions
		/// finished.
		/// </summary>
		public static int missonsPassed
		{
			get
			{
				int value = 0;
				foreach (Mission mission in missions)
				{
					value += mission.level;
				}
				return value;
			}
		}
		/// <summary>
		/// Looks only at the summed reward, not at the reward collection.
		/// </summary>
		public static bool hasRewards
		{
			get
			{
				foreach (Mission mission in m_missions)
				{
					if (mission.hasReward)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The saved level is used as loaded, so it must stay between 0 and the stage count for the
		/// index lookups to work.
		/// </summary>
		public Mission(Types newType)
		{
			m_type = newType;
			m_info = LoadMissionInfo(newType);
			m_progress = LoadMissionProgress(newType);
			m_level = LoadMissionLevel(newType);
			m_currentReward = LoadMissionCurrentReward(newType);
			m_currentRewardCollection = LoadMissionCurrentRewardCollection(newType);
		}

		public static void IncrementMissionProgress(Types type)
		{
			GetMission(type).progress = GetMission(type).progress + 1;
		}

		public static void SetMissionProgress (Types type, int progress)
		{
			GetMission (type).progress = progress;
		}

		public static Mission GetMission(Types type)
		{
			return m_missions[(int)type];
		}

		/// <summary>
		/// Claims and clears the summed reward in memory. The saved value stays the same until
		/// SaveAllProgress or the next level-up writes it.
		/// </summary>
		public static int GetCurrentReward(Types type)
		{
			Mission mission = GetMission(type);

			int reward = mission.currentReward;

			mission.ResetCurrentReward();

			return reward;
		}

		/// <summary>
		/// Pops the newest unclaimed level-up reward, or returns 0 when none is left. The removal
		/// is not saved here.
		/// </summary>
		public static int GetCurrentRewardFromCollection(Types type)
		{
			Mission mission = GetMission(type);

			if (mission.currentRewardCollection.Count == 0)
				return 0;

			int indexOfLast = mission.currentRewardCollection.Count - 1;

			int reward = mission.currentRewardCollection[indexOfLast];

			mission.currentRewardCollection.RemoveAt(indexOfLast);

			return reward;
		}

		public static void SaveMissionProgress(Types type, int progress)
		{
			SPlayerPrefs.SetInt(MISSION_PROGRESS_KEY + type.ToString(), progress);
		}
		public static int LoadMissionProgress(Types type)
		{
			return SPlayerPrefs.GetInt(MISSION_PROGRESS_KEY + type.ToString(), 0);
		}

		public static void SaveMissionLevel(Types type, int level)
		{
			SPlayerPrefs.SetInt(MISSION_LEVEL_KEY + type.ToString(), level);
		}
		public static int LoadMissionLevel(Types type)
		{
			return SPlayerPrefs.GetInt(MISSION_LEVEL_KEY + type.ToString(), 0);
		}

		public static void SaveMissionCurrentReward(Types type, int reward)
		{
			SPlayerPrefs.SetInt(MISSION_CURRENT_REWARD_KEY + type.ToString(), reward);
		}
		public static int LoadMissionCurrentReward(Types type)
		{
			return SPlayerPrefs.GetInt(MISSION_CURRENT_REWARD_KEY + type.ToString(), 0);
		}

		/// <summary>
		/// Joins the entries with '&amp;', so [1000, 5000] is stored as "1000&amp;5000".
		/// </summary>
		public static void SaveMissionCurrentRewardCollection (Types type, List<int> rewardCollection)
		{
			string result = string.Join ("&", Array.ConvertAll<int, string> (rewardCollection.ToArray(), x => x.ToString()));
			SPlayerPrefs.SetString (MISSION_CURRENT_REWARD_COLL_KEY + type.ToString (), result);
		}
		/// <summary>
		/// Splits on '&amp;' and keeps only the parts that parse as int. A missing or empty value,
		/// or one with no valid parts, yields an empty list.
		/// </summary>
		public static List<int> LoadMissionCurrentRewardCollection (Types type)
		{
			string result = SPlayerPrefs.GetString (MISSION_CURRENT_REWARD_COLL_KEY + type.ToString (), string.Empty);

			if (string.IsNullOrEmpty (result)) 
			{
				return new List<int> ();
			}

			string[] splits = result.Split (new char[]{ '&' });

			if (splits.Length == 0) 
			{
				return new List<int> ();
			}

			List<int> items = new List<int> ();

			if(splits.Length > 0)
				foreach(string spilit in splits)
				{
					int value = 0;
					if(int.TryParse(spilit, out value))
					{
						items.Add (value);
					}
				}

			if (items.Count == 0) 
			{
				return new List<int> ();
			}

			return items;
		}

		public static int missionsCount { get { return missions.Count; } }
		public static List<Mission> missions { get { return m_missions; } }

		/// <summary>
		/// With no load type given, Unity calls this once after the first scene has loaded.
		/// </summary>
		[RuntimeInitializeOnLoadMethod]
		private static void InitSystem()
		{
			GameObject missionSystem = new GameObject("MissionSystem");
			missionSystem.AddComponent<MissionComponent>();

			foreach (Types type in Enum.GetValues(typeof(Types)))
			{
				m_missions.Add(new Mission(type));
			}
		}

		/// <summary>
		/// Writes progress, level and summed reward for each mission; the reward collection is not
		/// part of this save.
		/// </summary>
		public static void SaveAllProgress()
		{
			foreach (Mission mission in missions)
			{
				SaveMissionProgress(mission.type, mission.progress);
				SaveMissionLevel(mission.type, mission.level);
				SaveMissionCurrentReward(mission.type, mission.currentReward);
			}
		}

		/// <summary>
		/// Thresholds and rewards match by index: passing stages[i] pays rewards[i]. Every case
		/// shown has three stages.
		/// </summary>
		public static MissionInfo LoadMissionInfo(Types type)
		{
			switch (type)
			{
				case Types.RunDistance:
					return new MissionInfo(LocalizationManager.GetText("MISSION_1_NAME"), LocalizationManager.GetText("MISSION_1_DESC"), new int[] { 5000, 15000, 30000 }, new int[] { 1000, 5000, 10000 });
				case Types.RunDistanceTotal:
					return new MissionInfo(LocalizationManager.GetText("MISSION_2_NAME"), LocalizationManager.GetText("MISSION_2_DESC"), new int[] { 50000, 150000, 300000 }, new int[] { 1000, 5000, 10000 });
				case Types.GetCrash:
					return new MissionInfo(LocalizationManager.GetText("MISSION_3_NAME"), LocalizationManager.GetText("MISSION_3_DESC"), new int[] { 100, 500, 1000 }, new int[] { 1000, 5000, 10000 });
				case Types.GetStack:
					return new MissionInfo(LocalizationManager.GetText("MISSION_4_NAME"), LocalizationManager.GetText("MISSION_4_DESC"), new int[] { 100, 500, 1000 }, new int[] { 1000, 5000, 10000 });
				case Types.Jump:
					return new MissionInfo(LocalizationManager.GetText("MISSION_5_NAME"), LocalizationManager.GetText("MISSION_5_DESC"), new int[] { 100, 400, 800 }, new int[] { 1000, 5000, 10000 });
				case Types.OpenCase:
					return new MissionInfo(LocalizationManager.GetText("MISSION_6_NAME"), LocalizationManager.GetText("MISSION_6_DESC"), new int[] { 25, 75, 150 }, new int[] { 1000, 5000, 10000 });
				case Types.GetDress:
					return new MissionInfo(LocalizationManager.GetText("MISSION_7_NAME"), LocalizationManager.GetText("MISSION_7_DESC"), new int[] { 2, 5, 10 }, new int[] { 1000, 5000, 10000 });
				case Types.PostPhoto:
					return new MissionInfo(LocalizationManager.GetText("MISSION_8_NAME"), LocalizationManager.GetText("MISSION_8_DESC"), new int[] { 1, 3, 5 }, new int[] { 1000, 5000, 10000 });
				default:
					Debug.LogError("Mission type not found");
					return null;
			}
		}

		/// <summary>
		/// Callbacks receive the mission type, the reward just added and the new level.
		/// </summary>
		public static void MissionLevelUpEventAddListener(UnityAction<Types, int, int> callback)
		{
			m_missionLevelUpEvent.AddListener(callback);
		}
		public static void MissionLevelUpEventRemoveListener(UnityAction<Types, int, int> callback)
		{
			m_missionLevelUpEvent.RemoveListener(callback);
		}

		public static void MissionEndedEventAddListener(UnityAction<Types> callback)
		{
			m_missionEndedEvent.AddListener(callback);
		}
		public static void MissionEndedEventRemoveListener(UnityAction<Types> callback)
		{
			m_missionEndedEvent.RemoveListener(callback);
		}
	}
}
