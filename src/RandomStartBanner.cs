/*
 * Rotates banner sprites every five seconds, steps through them on a horizontal swipe, and treats
 * a short tap as a press that may open a link and raises OnPressed. The position is a static index
 * shared by every instance and reset to zero in Awake. Auto-changes and swipes both push
 * nextChangeTime five seconds ahead, so rotation pauses after manual input.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RandomStartBanner : MonoBehaviour
{
    private const string FOX_GAME_URL = "https://store.example/apps/game-one";
    private const string BLACK_STAR_RADIO_URL = "https://store.example/apps/radio-one";

    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite[] banner;
    
    private float nextChangeTime = 0;
    public bool canCangeBanner {
        get {
            return Time.time >= nextChangeTime;
        }
    }
    private static int index = 0;

    void Awake()
    {
        index = 0;
        image.sprite = banner[index];
        
        // The loop ticks every 5 s but changes the banner only when canCangeBanner is true; with
        // ticks at 5, 10 and 15 s, a swipe at 7 s sets 12, so the 10 s tick is skipped.
        StartCoroutine(waitForSecondsLoop(5.0f, () => {
            if (canCangeBanner) {
                if (index < banner.Length - 1) index++; else index = 0;
                image.sprite = banner[index];
                Debug.LogWarning("Banner index: " + index);
                nextChangeTime = Time.time + 5;
            }
        }));
    }
    
    public void OnBannerButtonClick()
    {
        // Only indices 0 and 2 open a link; any other index only logs.
        if (index == 0)
        {
            Application.OpenURL(FOX_GAME_URL);
        }
        if (index == 2)
        {
            Application.OpenURL(BLACK_STAR_RADIO_URL);
        }

        Debug.Log("Banner button index: " + index);
    }

    System.Collections.IEnumerator waitForSecondsLoop(float time, UnityAction callback)
    {
        while (true)
        {
            yield return new WaitForSeconds(time);
            callback();
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    private bool m_pointerEnter;
    private Vector3 startPos = Vector3.zero;
    public void OnPointerDown()
    {
        m_pointerEnter = true;
        startPos = Input.mousePosition;
    }

    public void OnPointerUp()
    {
        m_pointerEnter = false;
        // A release within 25 pixels of the press point counts as a tap.
        if ((Input.mousePosition - startPos).magnitude < 25f)
            Press();
    }

    void Update()
    {
        if (m_pointerEnter)
        {
            var direction = (Input.mousePosition - startPos);
            // A swipe needs more than 25 pixels, mostly horizontal; dragging right goes to the
            // previous banner and left to the next, and Right and Left clear m_pointerEnter so one
            // drag steps once.
            if (direction.magnitude > 25f && Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
            {
                if (direction.x > 0f)
                    Right();
                else
                    Left();
            }
        }
    }

    void Right()
    {
        m_pointerEnter = false;
        if (index > 0)
            index--;
        else
            index = banner.Length - 1;

        image.sprite = banner[index];
        nextChangeTime = Time.time + 5;
    }

    void Left()
    {
        m_pointerEnter = false;
        if (index < banner.Length - 1)
            index++;
        else
            index = 0;

        image.sprite = banner[index];
        nextChangeTime = Time.time + 5;
    }

    [SerializeField]
    private UnityEvent OnPressed = new UnityEvent();
    void Press()
    {
        OnBannerButtonClick();
        OnPressed.Invoke();
    }
}
