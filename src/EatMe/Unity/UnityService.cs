/*
 * A component with an empty Awake, so adding it to an object has no runtime effect.
 */
using System.Security.Policy;
using BranoVex.Util.TaskManager;
using UnityEngine;
using EatMe.Analytics;
using BranoVex.Util;


namespace EatMe.Unity
{
    public class UnityService : MonoBehaviour
    {
        void Awake()
        {
        }
    }
}
