/*
 * The hot-update MonoBehaviour that TestMonoBehaviour.RunTest adds to a GameObject through
 * AddComponent. The test only needs the type to be addable, so it has no members of its own.
 */
using UnityEngine;

namespace HotFix_Project
{
    internal class SomeMonoBehaviour : MonoBehaviour
    {
    }
}
