/*
 * Holds one static EventDispatcher shared process-wide as GED, plus an EventListener attribute for
 * marking methods.
 */
using System;
using CmnEventDispatcher.Util;
using UnityEngine;

namespace BranoVex.EventDispatcher
{
    public class GlobalEventDispatcher
    {
        public static readonly EventDispatcher GED = new EventDispatcher();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class EventListener : Attribute
    {
    }
}
