/*
 * Base for transform helpers: on each tick, only the Unity loop that matches updateType calls the
 * virtual OnUpdate, and subclasses override it; the Transform is fetched once and then cached.
 */
using UnityEngine;

namespace Patterns.TransformUtils
{
    public class TransfromUtilBase : MonoBehaviour
    {
        [SerializeField]
        protected UpdateType updateType;

        private Transform currentTransform;

        public Transform getTransform
        {
            get
            {
                if (!currentTransform)
                {
                    currentTransform = GetComponent<Transform>();
                }
                return currentTransform;
            }
        }

        private void Update()
        {
            if (updateType == UpdateType.Update)
                OnUpdate();
        }

        private void LateUpdate()
        {
            if (updateType == UpdateType.LateUpdate)
                OnUpdate();
        }

        private void FixedUpdate()
        {
            if (updateType == UpdateType.FixedUpdate)
                OnUpdate();
        }

        /// <summary>
        /// Empty here, so a plain instance does nothing; overrides run once per frame or once per
        /// physics step, depending on updateType.
        /// </summary>
        protected virtual void OnUpdate()
        {
        }
    }
}
