/*
 * Empty virtual lifecycle hooks named after Unity's. The class is not a MonoBehaviour, so Unity
 * does not call them; subclasses or their owners must.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class HotFixMonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void FixedUpdate()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
