/*
 * A scene singleton that picks platform objects from one serialized pool, using the same rule as
 * the other platform pickers. It chooses a random ready platform, steers away from the previous
 * pick, lets long-waiting platforms take over, and ages every platform by one per call.
 * GetPlatform is private, so in the code shown only this class can reach the picker.
 */
using UnityEngine;

public class PlatformStack : MonoBehaviour 
{
    private static PlatformStack instance;
    public static PlatformStack getInstance { get { return instance; } }

    [SerializeField] private PlatformSetup[] platforms;

    private int lastPlatformIndex;
	
    private void Awake()
    {
        // Unity's Object bool conversion treats a destroyed instance as absent; any later copy
        // destroys its own GameObject.
        if (instance == false)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private static GameObject GetPlatform()
    {
        return getInstance.GetPlatformInternal();
    }
    private GameObject GetPlatformInternal()
    {
        // The int overload of Random.Range excludes the maximum, so this is always a valid index.
        int random = Random.Range(0, platforms.Length);

        if (platforms[random].canBeGenerated)
        {
            // A ready pick that repeats the previous one moves to the next index with wrap-around,
            // without checking that index's readiness.
            if (random == lastPlatformIndex)
            {
                if (random < platforms.Length - 1)
                {
                    random++;
                }
                else
                {
                    random = 0;
                }
            }
        }
        else
        {
            // When the random pick is still cooling down, the first ready platform is used,
            // stepped one on if it was the previous pick.
            for (int i = 0; i < platforms.Length; i++)
            {
                if (platforms[i].canBeGenerated)
                {
                    random = i;
                    if (i == lastPlatformIndex)
                    {
                        if (random < platforms.Length - 1)
                        {
                            random++;
                        }
                        else
                        {
                            random = 0;
                        }
                    }
                    break;
                }
            }
        }

        // A ready platform whose counter exceeds the chosen one's cooldown by more than 10
        // replaces it; the last such match wins. For example, 17 - 5 = 12 qualifies.
        for (int i = 0; i < platforms.Length; i++)
        {
            if (platforms[i].canBeGenerated)
            {
                int difference = platforms[i].getPassedIterations - platforms[random].canGeneratedAfterInterations;
                if (difference > 10)
                {
                    random = i;
                }
            }
        }

        // Final guard against a repeat: step back one index, wrapping from 0 to the end.
        if (random == lastPlatformIndex)
        {
            if (random > 0)
            {
                random--;
            }
            else
            {
                random = platforms.Length - 1;
            }
        }

        // All platforms age one pick, and the chosen one restarts at 0, so it waits out its
        // cooldown again.
        foreach(PlatformSetup platform in platforms)
        {
            platform.Update();
        }

        platforms[random].Reset();

        lastPlatformIndex = random;

        return platforms[random].gameObject;
    } 
}
