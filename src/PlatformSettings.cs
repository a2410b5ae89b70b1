/*
 * Generates a running sequence of platform objects by grouping platform pools into settings and
 * cycling through them. PlatformSettingStack is a scene singleton. GetPlatform asks the current
 * PlatformSetting for platforms until it has produced getTotalPlatforms of them. It then resets
 * that setting, moves to the next one with wrap-around, and serves that call from its own separate
 * pool. Every pool uses the same choice rule, built on the PlatformSetup counter of picks since a
 * platform was last chosen.
 */
using UnityEngine;

[System.Serializable]
public class PlatformSetting
{
    [SerializeField] private PlatformSetup[] platforms;
    /// <summary>
    /// Starts at 0, so the first pick treats index 0 as the previous one.
    /// </summary>
    private int lastPlatformIndex;
    [SerializeField] private int totalPlatforms = 7;

    public int getTotalPlatforms { get { return totalPlatforms; } }
    /// <summary>
    /// Number of calls since the last Reset; PlatformSettingStack compares it with
    /// getTotalPlatforms to decide when to switch settings.
    /// </summary>
    public int platformsGenerated { get; private set; }

    public GameObject GetPlatformInternal()
    {
        // Counted before the choice is made, so each call counts once.
        platformsGenerated++;

        int random = Random.Range(0, platforms.Length);

        // A ready random pick that repeats the previous one moves to the next index, wrapping to
        // 0. That next index is not checked for readiness.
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
            // Falls back to the first ready platform, moved one on when it was the last one picked.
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

        // Any ready platform whose counter exceeds the chosen platform's cooldown by more than 10
        // takes over, and the last such match in array order wins. With a chosen cooldown of 5 and
        // a platform that has waited 17 picks, 17 - 5 = 12 > 10, so that platform is used.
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

        // Last guard against returning the previous pick: step back one index, wrapping from 0 to
        // the last index.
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

        // All platforms age by one pick, then the chosen one restarts at 0, so it returns only
        // after its cooldown passes again.
        foreach(PlatformSetup platform in platforms)
        {
            platform.Update();
        }

        platforms[random].Reset();

        lastPlatformIndex = random;

        return platforms[random].gameObject;
    }
    /// <summary>
    /// Also zeroes every platform's counter, so every platform in the setting starts its cooldown
    /// over when the setting comes around again.
    /// </summary>
    public void Reset()
    {
        platformsGenerated = 0;

        foreach(PlatformSetup setup in platforms)
        {
            setup.Reset();
        }
    }
}

public class PlatformSettingStack : MonoBehaviour
{
    /// <summary>
    /// Groups taken in turn, each for getTotalPlatforms calls.
    /// </summary>
    [SerializeField] private PlatformSetting[] settings;

    /// <summary>
    /// Separate pool used for the single call that falls between two settings.
    /// </summary>
    [SerializeField] private PlatformSetup[] platforms;

    private int lastPlatformIndex;
    private int lastSettingIndex;

    private static PlatformSettingStack instance;
    public static PlatformSettingStack getInstance { get { return instance; } }

    private void Awake()
    {
        // Uses Unity's Object bool conversion, so a destroyed instance also counts as absent. Any
        // later copy destroys its own GameObject.
        if (instance == false)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // The sequence starts at a random setting.
        lastSettingIndex = Random.Range(0, settings.Length);
    }

    /// <summary>
    /// Needs an instance that has run Awake; until then getInstance is null.
    /// </summary>
    public static GameObject GetPlatform()
    {
        return getInstance.GetPlatformInternal();
    }
    private GameObject GetPlatformInternal()
    {
        // The check comes before a pick. With a total of 7, calls one to seven come from the
        // setting, and call eight resets it and returns a single platform. Call nine starts on the
        // next setting.
        if (settings[lastSettingIndex].platformsGenerated >= settings[lastSettingIndex].getTotalPlatforms)
        {
            settings[lastSettingIndex].Reset();

            if (lastSettingIndex < settings.Length - 1)
            {
                lastSettingIndex++;
            }
            else
            {
                lastSettingIndex = 0;
            }

            return GetSinglePlatformInternal();
        }

        return settings[lastSettingIndex].GetPlatformInternal();
    }
    /// <summary>
    /// Same choice rule as PlatformSetting, applied to this class's own pool with its own previous
    /// index.
    /// </summary>
    private GameObject GetSinglePlatformInternal()
    {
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
            // Takes the first ready platform and steps one index past it when it was the previous
            // pick.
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

        // Long-waiting ready platforms take over, exactly as in PlatformSetting.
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

        // Guards against repeating the previous pick by stepping back one index with wrap-around.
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

        // Ages the whole pool by one and restarts the chosen platform's count.
        foreach(PlatformSetup platform in platforms)
        {
            platform.Update();
        }

        platforms[random].Reset();

        lastPlatformIndex = random;

        return platforms[random].gameObject;
    }
}

/// <summary>
/// A pool entry with a counter of picks since it was last chosen. Its Update is called by the
/// pickers, not by Unity, because the class is not a MonoBehaviour.
/// </summary>
[System.Serializable]
public class PlatformSetup
{
    public GameObject platformObject;
    [SerializeField] private int iterationPassed;
    /// <summary>
    /// The inspector limits this cooldown to 1 through 30.
    /// </summary>
    [Range(1, 30)] public int canGeneratedAfterInterations = 5;

    public void Update()
    {
        iterationPassed++;
    }

    public GameObject gameObject { get { return platformObject; } }
    /// <summary>
    /// Strictly greater, so a cooldown of 5 needs 6 picks after a Reset before the platform is
    /// ready again.
    /// </summary>
    public bool canBeGenerated { get { return iterationPassed > canGeneratedAfterInterations; } }
    public int getPassedIterations { get { return iterationPassed; } }
    public void Reset()
    {
        iterationPassed = 0;
    }
}
