// Stand-in for the Unity engine's UNet NetworkBehaviour (no network here): a host-mode local player; commands and RPCs are plain calls.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>True on a host's own player; the host program may set these otherwise.</summary>
        public bool isLocalPlayer { get; set; } = true;
        public bool isServer { get; set; } = true;
        public bool isClient { get; set; } = true;
    }
}
