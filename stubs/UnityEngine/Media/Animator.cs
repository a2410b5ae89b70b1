// Stand-in for the Unity engine's Animator and its state types (no Unity here): states have no clips; each state lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>State machine behaviours per state name (the host attaches them, as the controller asset would).</summary>
        public readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        public void AddBehaviour(string state, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(state)) behaviours[state] = new List<StateMachineBehaviour>();
            behaviours[state].Add(behaviour);
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float startTime, startedAt;

        /// <summary>Switches to the named state at normalizedTime (kept when replaying the current state without one); the state's behaviours get Exit and Enter.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
            bool same = stateName == state;
            startTime = float.IsNegativeInfinity(normalizedTime) ? (same ? old.normalizedTime : 0f) : normalizedTime;
            startedAt = Time.time;
            if (same) return;
            Notify(old, false);
            state = stateName;
            Notify(GetCurrentAnimatorStateInfo(0), true);
        }

        /// <summary>
        /// Ignores transitionDuration and layer and switches state at once, where Unity blends from
        /// the old state to the new one over the duration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer, normalizedTime); }

        void Notify(AnimatorStateInfo info, bool enter)
        {
            if (info.stateName == null || runtimeAnimatorController == null || !runtimeAnimatorController.behaviours.TryGetValue(info.stateName, out var list)) return;
            foreach (StateMachineBehaviour b in list.ToArray())
            {
                if (enter) b.OnStateEnter(this, info, 0); else b.OnStateExit(this, info, 0);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = state, normalizedTime = state == null ? 0f : startTime + (Time.time - startedAt) * speed };

        public void Rebind() { state = null; parameters.Clear(); }

        T Get<T>(string name) => parameters.TryGetValue(name, out object v) ? (T)v : default(T);
        /// <summary>
        /// The trigger stays set until ResetTrigger or Rebind, as nothing here consumes it, whereas
        /// in Unity a transition that fires on it resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => Get<int>(name);
    }
}
