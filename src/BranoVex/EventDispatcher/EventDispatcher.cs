using System;
using System.Collections.Generic;
using System.Reflection;

namespace BranoVex.EventDispatcher
{
    /// <summary>
    /// Delivers events to listener methods by the event's type. AddEventListener registers every
    /// method marked [EventListener] that takes one parameter, public or not, declared on the
    /// object's class or any base class.
    /// </summary>
    public class EventDispatcher
    {
        private const BindingFlags LISTENER_METHOD_FLAGS =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

        public void AddEventListener(object listener)
        {
            // An override is registered once, through its most derived declaration.
            var registered = new HashSet<MethodInfo>();
            for (Type type = listener.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(LISTENER_METHOD_FLAGS))
                {
                    if (!method.IsDefined(typeof(EventListener), false))
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 1 || !registered.Add(method.GetBaseDefinition()))
                    {
                        continue;
                    }
                    AddListener(parameters[0].ParameterType, new Listener(listener, method));
                }
            }
        }

        private void AddListener(Type eventType, Listener listener)
        {
            lock (listeners)
            {
                List<Listener> list;
                if (!listeners.TryGetValue(eventType, out list))
                {
                    list = new List<Listener>();
                    listeners[eventType] = list;
                }
                list.Add(listener);
            }
        }

        /// <summary>
        /// Calls, in the order they were added, the listeners whose parameter is the event's type.
        /// </summary>
        public void BroadcastEvent(DispatchedEvent evt)
        {
            Listener[] targets;
            lock (listeners)
            {
                List<Listener> list;
                if (!listeners.TryGetValue(evt.GetType(), out list))
                {
                    return;
                }
                // A listener may add listeners while the event is delivered.
                targets = list.ToArray();
            }
            object[] args = { evt };
            foreach (Listener target in targets)
            {
                target.Method.Invoke(target.Owner, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        private class Listener
        {
            public readonly object Owner;
            public readonly MethodInfo Method;

            public Listener(object owner, MethodInfo method)
            {
                Owner = owner;
                Method = method;
            }
        }
    }
}
