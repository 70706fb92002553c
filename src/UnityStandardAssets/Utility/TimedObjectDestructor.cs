/*
 * Destroys its game object m_TimeOut seconds after Awake, optionally detaching the children first
 * so they stay in the scene instead of being destroyed with it.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        private void Awake()
        {
            Invoke ("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject (gameObject);
        }
    }
}
