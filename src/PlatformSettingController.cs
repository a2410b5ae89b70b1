/*
 * Picks the next platform object at random from a serialized pool. A cooldown measured in picks
 * keeps recently used platforms out, and the same one is not returned twice in a row. Setting also
 * counts how many platforms it has handed out so a caller can compare that with getTotalPlatforms;
 * Reset clears only that count. PlatformController only holds an array of these settings, and its
 * Unity callbacks are empty.
 */
using UnityEngine;

[System.Serializable]
public class Setting
{
    [SerializeField] private PlatformSetup[] platforms;
    /// <summary>
    /// Starts at 0, so the first call treats index 0 as the previous pick.
    /// </summary>
    private int lastPlatformIndex;
    [SerializeField] private int totalPlatforms = 7;

    public int getTotalPlatforms { get { return totalPlatforms; } }
    public int platformsGenerated { get; private set; }

    public GameObject GetPlatformInternal()
    {
        platformsGenerated++;

        // The int overload of Random.Range excludes the maximum, so this is a valid index.
        int random = Random.Range(0, platforms.Length);

        if (platforms[random].canBeGenerated)
        {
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
            for (int i = 0; i < platforms.Length; i++)
            {
                if (platforms[i].canBeGenerated)
                {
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

        // Any ready platform whose counter exceeds the chosen platform's cooldown by more than 10
        // takes over, and the last such match in array order wins. If the chosen cooldown is 5 and
        // platform 3 has waited 17 picks, then 17 - 5 = 12 > 10, so platform 3 is used.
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

        // Final guard against repeating the previous pick: step back one index, wrapping from 0 to
        // the last one.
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

        // Every platform ages by one pick, then the chosen one restarts at 0.
        foreach(PlatformSetup platform in platforms)
        {
            platform.Update();
        }

        platforms[random].Reset();

        lastPlatformIndex = random;

        return platforms[random].gameObject;
    }
    public void Reset()
    {
        platformsGenerated = 0;
    }
}

public class PlatformController : MonoBehaviour
{
    public Setting[] test;

    void Start ()
    {
	}
	
	void Update ()
    {
	}
}
