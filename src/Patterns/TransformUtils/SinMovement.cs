/*
 * Bobs the object up and down around the height it had at Awake, stepped by the base class on the
 * update loop chosen in the inspector.
 */
using UnityEngine;

namespace Patterns.TransformUtils
{
    public class SinMovement : TransfromUtilBase
    {
        private float startY;

        [SerializeField]
        protected float frequency = 5f;

        [SerializeField]
        protected float amplitude = 0.5f;

        private void Awake()
        {
            startY = getTransform.position.y;
        }

        protected override void OnUpdate()
        {
            // The new y is startY + sin(time × frequency) × amplitude; with the defaults it swings
            // ±0.5 units over a period of 2π/5 ≈ 1.26 s, and x and z are kept.
            getTransform.position = new Vector3(getTransform.position.x, startY + Mathf.Sin(Time.time * frequency) * amplitude, getTransform.position.z);
        }
    }
}
