// Stand-in for the Unity engine's Gradient, AnimationCurve, RenderSettings and particle components (no Unity here): data and evaluation only.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

        /// <summary>The color at time t, blended linearly between the keys on each side.</summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys.Select(k => (k.time, k.color)).ToArray(), time);
            c.a = Blend(alphaKeys.Select(k => (k.time, new Color(0, 0, 0, k.alpha))).ToArray(), time).a;
            return c;
        }

        static Color Blend((float time, Color value)[] keys, float t)
        {
            keys = keys.OrderBy(k => k.time).ToArray();
            if (keys.Length == 0) return Color.white;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t <= keys[i].time) return Color.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length => keys.Length;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>The value at time, linear between the keys and held beyond the first and last.</summary>
        public float Evaluate(float time)
        {
            // Keys are blended in straight lines; Unity instead interpolates with each key's
            // tangents, so a curve of Keyframe(time, value) keys, whose tangents are zero, eases
            // in and out there but is linear in this stub. Curves made by Linear agree.
            Keyframe[] k = keys.OrderBy(f => f.time).ToArray();
            if (k.Length == 0) return 0f;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
            {
                if (time <= k[i].time) return Mathf.Lerp(k[i - 1].value, k[i].value, (time - k[i - 1].time) / (k[i].time - k[i - 1].time));
            }
            return k[k.Length - 1].value;
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static float fogStartDistance;
        public static float fogEndDistance;

        internal static void Reset() { fog = false; fogColor = Color.gray; fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>Particles emitted so far (this stand-in keeps them all).</summary>
        public int particleCount { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { particleCount += count; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }
}
