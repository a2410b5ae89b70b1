// Stand-in for the Unity engine's UI components (no Unity here): Canvas, CanvasGroup, Text, Image and RawImage as data; nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeTime;
        bool fadeUnscaled;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>Fades the drawn alpha (not color) to alpha over duration seconds.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasAlpha;
            fadeTo = alpha;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
            fadeTime = duration;
        }

        /// <summary>The alpha the last CrossFadeAlpha has reached now.</summary>
        public float canvasAlpha => fadeTime <= 0f ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, ((fadeUnscaled ? Time.unscaledTime : Time.time) - fadeStart) / fadeTime);
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }
}
