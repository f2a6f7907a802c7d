// Stand-in for the Unity engine: sends the engine's messages (Awake, Start, Update, OnDestroy...) to scripts by
// reflection, whatever the method's access and wherever in the class chain it is declared, as the engine does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly ConcurrentDictionary<(Type, string, Type), MethodInfo> s_Cache = new ConcurrentDictionary<(Type, string, Type), MethodInfo>();

		// The most derived method with that name taking no argument (or the argument's type).
		internal static MethodInfo Find(Type type, string name, Type argumentType)
		{
			return s_Cache.GetOrAdd((type, name, argumentType), k =>
			{
				MethodInfo fallback = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition)
							continue;
						ParameterInfo[] parameters = m.GetParameters();
						if (argumentType != null && parameters.Length == 1 && parameters[0].ParameterType == argumentType)
							return m;
						if (parameters.Length == 0)
						{
							if (argumentType == null)
								return m;
							if (fallback == null)
								fallback = m;
						}
					}
				}
				return fallback;
			});
		}

		internal static void Send(Object target, string name)
		{
			Invoke(target, Find(target.GetType(), name, null), null);
		}

		internal static void Send(Object target, string name, object argument)
		{
			Invoke(target, Find(target.GetType(), name, argument.GetType()), argument);
		}

		// SendMessage: a method taking the value (or nothing); true if the target has one.
		internal static bool SendWithValue(Object target, string name, object value)
		{
			MethodInfo method = null;
			for (Type t = target.GetType(); t != null && method == null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] parameters = m.GetParameters();
					if (parameters.Length == 0 || (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))))
					{
						method = m;
						break;
					}
				}
			}
			if (method == null)
				return false;
			Invoke(target, method, value);
			return true;
		}

		static void Invoke(Object target, MethodInfo method, object argument)
		{
			if (method == null)
				return;
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour script = target as MonoBehaviour;
				if (routine != null && (object)script != null)
					script.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
		}
	}
}
