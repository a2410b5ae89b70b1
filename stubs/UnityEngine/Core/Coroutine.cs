// Stand-in for the Unity engine's coroutine and yield types (no Unity here): Engine resumes them in its frame loop.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine parent;
        internal object wait;
        internal int frame;
        internal long tick;
        internal double due;
        internal bool done;

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            Engine.routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A scene load started by Application.LoadLevelAsync; activates at the end of a later frame once allowed.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int frame;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
