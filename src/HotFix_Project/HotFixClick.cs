/*
 * Adds an empty, overridable Click hook on top of the inherited lifecycle hooks.
 */
using UnityEngine;

namespace HotFix_Project
{
    public class HotFixClick:HotFixMonoBehaviour
    {
        protected virtual void Click()
        {
            
        }
    }
}
