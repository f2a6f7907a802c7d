/*
 * Removes this component in Start, on its first frame, and does nothing else.
 */
using UnityEngine;

namespace EatMe.Util
{
    public class CrashReportingInitializer : MonoBehaviour
    {
        void Start()
        {
            Destroy(this);
        }
    }
}
