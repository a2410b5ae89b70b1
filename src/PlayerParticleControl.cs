/*
 * Loads effect prefabs from Resources/Effects by name and caches them in a static list, matched
 * against each cached prefab's name. Failed loads are not cached, so they are retried on the next
 * call, and the cache is emptied on runtime initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlayerParticleControl
{
    private static List<GameObject> cachedObjects = new List<GameObject>();
    
	[RuntimeInitializeOnLoadMethod]
	static void Init()
	{
		cachedObjects.Clear();
	}
    public static GameObject GetEffect(string resourceName)
    {
        foreach (var cached in cachedObjects)
        {
            if (cached.name == resourceName)
            {
                return cached;
            }
        }
        
		Debug.Log("Loading Effects/" + resourceName);
        GameObject go = Resources.Load("Effects/" + resourceName, typeof(GameObject)) as GameObject;
        
        if (go)
            cachedObjects.Add(go);
        return go;
    }

}
