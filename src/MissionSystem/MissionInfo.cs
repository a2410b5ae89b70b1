/*
 * Holds one mission's name and description localization keys plus its stage and reward arrays. The
 * constructor sets them once, and the properties have no setters.
 */
using UnityEngine;

namespace MissionSystem
{
    /**
     * Mission description class.
     */
    public class MissionInfo
    {
        /// <summary>Mission name localization key</summary>
        private string m_name;

        /// <summary>Mission description localization key</summary>
        private string m_description;

        /// <summary>Mission stages</summary>
        private int[] m_stages;

        /// <summary>Mission rewards</summary>
        private int[] m_rewards;

        public MissionInfo(string newName, string newDescription, int[] newStages, int[] newRewards)
        {
            m_name = newName;
            m_description = newDescription;
            m_stages = newStages;
            m_rewards = newRewards;
        }

        public string name { get { return m_name; } }
        public string description { get { return m_description; } }
        /// <summary>
        /// Returns the same array passed to the constructor, so changes to its elements by any
        /// holder are seen by all.
        /// </summary>
        public int[] stages { get { return m_stages; } }
        public int[] rewards { get { return m_rewards; } }
    }
}
