/*
 * Activates one randomly chosen module; the int Random.Range upper bound is exclusive, so each
 * index from 0 to Length − 1 can be picked.
 */
using UnityEngine;

public class SelectRandomModule : MonoBehaviour
{
    [SerializeField]
    private GameObject[] modules;

    void Awake()
    {
        modules[Random.Range(0, modules.Length)].SetActive(true);
    }
}
