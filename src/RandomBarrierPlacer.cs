/*
 * On start, spawns one randomly chosen prefab for each entry in objects, each at a different
 * random point. Each used point is removed from points, so no two spawns share it, and points
 * needs at least as many entries as objects. The same prefab may be picked more than once while
 * another is never picked.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomBarrierPlacer : MonoBehaviour
{
    [SerializeField] private List<Transform> points = new List<Transform>();
    [SerializeField] private List<GameObject> objects = new List<GameObject>();

	void Start ()
    {
        foreach (GameObject obj in objects)
        {
            int point = Random.Range(0, points.Count);
            int prefab = Random.Range(0, objects.Count);

            Instantiate(objects[prefab], points[point].position, points[point].rotation);

            points.RemoveAt(point);
        }
	}
}
