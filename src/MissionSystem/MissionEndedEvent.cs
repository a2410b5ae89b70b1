using UnityEngine;
using UnityEngine.Events;

namespace MissionSystem
{
    /**
     * Event invoked when player finishes all missions.
     */
    public class MissionEndedEvent : UnityEvent<Types>
    {
        
    }
}
