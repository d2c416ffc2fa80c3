/*
 * Holds a single duration value settable in the inspector.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace component
{
    public class DoTweenEventTimer : MonoBehaviour
    {
        public float duration;
    }
}
