using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MissionSystem
{
    /**
     * Main mission system component.
     */
    public sealed class MissionComponent : MonoBehaviour
    {
        /// <summary>A pointer to the component instance</summary>
        private static MissionComponent m_instance;

        /// <summary>
        /// The reward list is saved on every Awake, even in a duplicate that destroys itself right
        /// after.
        /// </summary>
        private void Awake()
        {
            List<int> rewards = new List<int> {1, 2, 3, 4, 5, 6};
            Mission.SaveMissionCurrentRewardCollection(Types.GetCrash, rewards);
            // Keeps only the first instance across scene loads; later copies remove their whole
            // GameObject.
            if (m_instance)
            {
                Destroy(gameObject);
            }
            else
            {
                m_instance = this;
                DontDestroyOnLoad(this);
                StartCoroutine(MissionSaveLoop());
            }
        }

        private IEnumerator MissionSaveLoop()
        {
            // Runs only while an instance exists and saves every 15 seconds; the first instance
            // starts it in Awake.
            while (m_instance)
            {
                Mission.SaveAllProgress();
                yield return new WaitForSeconds(15.0f); //save all changed mission progress every 15 seconds
            }
        }

        /**
	     * The method is called when the user exits the game.
	     */
        private void OnDestroy()
        {
            // Every instance, including a duplicate, saves here as long as the first instance
            // still exists.
            if (m_instance)
                Mission.SaveAllProgress();
        }

        /**
         * Raw method!
         * For debug only.
         */
        private void OnGUI()
        {
        }
    }
}
