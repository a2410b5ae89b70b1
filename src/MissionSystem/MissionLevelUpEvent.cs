using UnityEngine;
using UnityEngine.Events;

namespace MissionSystem
{
    /**
     * Mission level up event.
     */
    public class MissionLevelUpEvent : UnityEvent<Types /* mission type */, 
        int /* added reward */, 
        int /* new level */>
    {
    }
}
