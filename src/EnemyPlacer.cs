/*
 * Moves this object along local X while keeping local Y and Z.
 */
using UnityEngine;

public class EnemyPlacer : MonoBehaviour
{
    public void SetPositionX(float value)
    {
        transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
    }
}
