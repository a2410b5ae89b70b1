/*
 * Relays tutorial trigger events through static UnityEvents, so listeners subscribe without
 * holding a reference to this object; it also offers an editor menu that flips renderer
 * visibility.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialController : MonoBehaviour
{
    public static IntEvent OnChangeDirectionEvent = new IntEvent();
    public static UnityEvent OnLostDirectionEvent = new UnityEvent();
    public static UnityEvent OnTutorialPass = new UnityEvent();

    [ContextMenu("ToggleRenderersMenu")]
    public void ToggleRenderersMenu()
    {
        ToggleRenderers(transform);
    }

    /// <summary>
    /// Recurses depth-first through all descendants and toggles each renderer it finds; the root's
    /// own renderer is left alone.
    /// </summary>
    private void ToggleRenderers(Transform root)
    {
        foreach (Transform t in root)
        {
            Renderer r = t.gameObject.GetComponent<Renderer>();
            if (r)
            {
                r.enabled = !r.enabled;
            }

            ToggleRenderers(t);
        }
    }

    public void SetCurrentDirection(TutorialTriggerDirection direction)
    {
        // Listeners receive the direction as its int value.
        OnChangeDirectionEvent.Invoke((int)direction);
    }

    public void SetLostDirection()
    {
        OnLostDirectionEvent.Invoke();
    }

    public void SetTutorialPass()
    {
        GameObject.Find("TutorialUI").SetActive(false);
    }
}
