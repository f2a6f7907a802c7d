// Stand-in for the Unity engine: Instantiate. Copies a GameObject tree with its components the way the engine's
// serialization does: serialized fields (public or [SerializeField]; in the stand-in's own types every field not
// marked [NonSerialized]) are copied, references into the copied tree point at the copies, the rest is fresh.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;

		static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

		#region Clone

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component)
				source = ((Component)original).m_GameObject;
			if ((object)source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			root.name = source.name + "(Clone)";

			Transform t = root.m_Transform;
			root.m_IsAsset = false;
			if ((object)parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
				if (worldPositionStays && !position.HasValue)
				{
					t.rotation = source.m_Transform.rotation;
					t.position = source.m_Transform.position;
				}
			}
			else
				SceneGraph.AddRoot(t);
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			SceneGraph.Refresh(root);
			return map[original];
		}

		// Builds the copy outside the scene (no messages yet): objects, transforms and components, fields not yet copied.
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, true);
			if (source.m_Transform is RectTransform)
				SceneGraph.MakeRectTransform(copy);
			copy.m_Transform.CopyLocalValues(source.m_Transform);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.m_Transform] = copy.m_Transform;
			foreach (Component c in source.m_Components)
			{
				if (c.m_Destroyed || c is Transform)
					continue;
				Component clone = SceneGraph.CreateComponent(copy, c.GetType());
				Behaviour behaviour = c as Behaviour;
				if ((object)behaviour != null)
					((Behaviour)clone).m_Enabled = behaviour.m_Enabled;
				map[c] = clone;
				pairs.Add(new KeyValuePair<Component, Component>(c, clone));
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				if (child.m_GameObject.m_Destroyed)
					continue;
				GameObject childCopy = CloneTree(child.m_GameObject, map, pairs);
				childCopy.m_IsAsset = false;
				childCopy.m_Transform.m_Parent = copy.m_Transform;
				copy.m_Transform.m_Children.Add(childCopy.m_Transform);
			}
			return copy;
		}

		#endregion

		#region Fields

		// The fields the engine would serialize, from the type up to (not including) the engine's base classes.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			return s_Fields.GetOrAdd(type, t =>
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type current = t; current != null && current != typeof(object) && !IsEngineBase(current); current = current.BaseType)
				{
					foreach (FieldInfo f in current.GetFields(Flags))
					{
						if (IsSerialized(f))
							list.Add(f);
					}
				}
				return list.ToArray();
			});
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		internal static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral)
				return false;
			if (f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !IsEngineType(f.DeclaringType))
				return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsSerializableType(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			// Nested collections such as List<List<int>> or int[][] count as serializable in this
			// stub and are copied, while Unity's serializer skips such fields.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(object))
				return false;
			if (IsEngineType(t))
				return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
				return value;
			if (depth >= MaxDepth)
				return null;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (!IsSerializableType(t))
				return null;
			object result = NewPlain(t);
			CopyFields(value, result, t, map, depth + 1);
			return result;
		}

		// A fresh instance of a plain class or struct: its constructor if it has one without arguments.
		internal static object NewPlain(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		#endregion
	}
}
