/*
 * Restarts the named Animator state from its beginning on layer 0 each time the object is enabled.
 */
using UnityEngine;

public class ApplyAnimationOnEnable : MonoBehaviour
{
    [SerializeField]
    private string m_clipName;

    [SerializeField]
    private Animator m_animator;

    private void OnEnable()
    {
        m_animator.Play(m_clipName, 0, 0f);
    }
}
