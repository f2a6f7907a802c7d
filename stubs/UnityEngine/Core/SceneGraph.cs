// Stand-in for the Unity engine: the scene's bookkeeping (roots, scripts, component creation, activation messages,
// destruction). Internal to the stand-in; GameObject, Transform, Object and PlayerLoop call into it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class SceneGraph
	{
		static readonly List<Transform> s_Roots = new List<Transform>();
		static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

		#region Roots and lookup

		internal static void AddRoot(Transform t)
		{
			s_Roots.Add(t);
		}

		internal static List<Transform> RootsOf(Transform t)
		{
			if (s_Roots.Contains(t))
				return s_Roots;
			return new List<Transform> { t };
		}

		internal static List<Transform> Roots
		{
			get { return s_Roots; }
		}

		// Every object of the scene (not templates), parents before children, in sibling order.
		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform root in s_Roots.ToArray())
				AddSubtree(root, list);
			return list;
		}

		internal static void AddSubtree(Transform t, List<GameObject> list)
		{
			if (t.m_GameObject.m_Destroyed)
				return;
			list.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children.ToArray())
				AddSubtree(child, list);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in AllSceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		internal static bool Collect(GameObject go, Type type, bool recursive, bool includeInactive, IList list, bool firstOnly = false)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return false;
			foreach (Component c in go.m_Components)
			{
				if (c.m_Destroyed || !type.IsInstanceOfType(c))
					continue;
				list.Add(c);
				if (firstOnly)
					return true;
			}
			if (recursive)
			{
				foreach (Transform child in go.m_Transform.m_Children)
				{
					if (Collect(child.m_GameObject, type, true, includeInactive, list, firstOnly) && firstOnly)
						return true;
				}
			}
			return false;
		}

		#endregion

		#region Components

		internal static void AttachTransform(GameObject go, Type transformType)
		{
			Transform t = (Transform)Activator.CreateInstance(transformType, true);
			t.m_GameObject = go;
			go.m_Transform = t;
			go.m_Components.Insert(0, t);
		}

		// Swaps a plain Transform for a RectTransform in place (parent, children, sibling order and values kept).
		internal static RectTransform MakeRectTransform(GameObject go)
		{
			RectTransform existing = go.m_Transform as RectTransform;
			if ((object)existing != null)
				return existing;
			Transform old = go.m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rt.m_Children)
				child.m_Parent = rt;
			List<Transform> siblings = (object)old.m_Parent != null ? old.m_Parent.m_Children : s_Roots;
			int index = siblings.IndexOf(old);
			if (index >= 0)
				siblings[index] = rt;
			go.m_Components[go.m_Components.IndexOf(old)] = rt;
			go.m_Transform = rt;
			rt.SetLocalPosition(old.m_LocalPosition);
			old.m_Destroyed = true;
			return rt;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent asking for invalid type " + type);
				return null;
			}
			if (type == typeof(RectTransform))
				return MakeRectTransform(go);
			if (typeof(Transform).IsAssignableFrom(type))
				return go.m_Transform;
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("Cannot add component of abstract type " + type.Name);
				return null;
			}
			// [DisallowMultipleComponent] is never checked here, so a second copy is always added;
			// Unity refuses such a duplicate.
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in require.m_Types)
				{
					if (required == null || required == type || required.IsAbstract)
						continue;
					if ((object)go.GetComponent(required) == null || required == typeof(RectTransform))
						AddComponent(go, required);
				}
			}
			Component c = CreateComponent(go, type);
			MonoBehaviour script = c as MonoBehaviour;
			if ((object)script != null)
				RefreshScript(script);
			return c;
		}

		// Makes a component and attaches it; no messages are sent.
		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour script = c as MonoBehaviour;
			if ((object)script != null)
			{
				s_Scripts.Add(script);
				NewSerializableValues(script);
			}
			return c;
		}

		// As the engine's serializer does, a script's field of a [Serializable] plain class is never null: it holds an
		// instance with default values even when no data is given.
		static void NewSerializableValues(MonoBehaviour script)
		{
			if (Cloner.IsEngineType(script.GetType()))
				return;
			foreach (System.Reflection.FieldInfo field in Cloner.SerializedFields(script.GetType()))
			{
				Type t = field.FieldType;
				if (t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericType
					&& field.GetValue(script) == null)
					field.SetValue(script, Cloner.NewPlain(t));
			}
		}

		#endregion

		#region Activation messages

		// Brings every script of the subtree in line with its object's state: Awake and OnEnable when it is live,
		// OnDisable (and its coroutines stopped) when it no longer is.
		internal static void Refresh(GameObject go)
		{
			bool live = go.IsLive;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if ((object)script == null || script.m_Destroyed)
					continue;
				if (live)
					Activate(script);
				else
					Deactivate(script);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Refresh(child.m_GameObject);
		}

		internal static void RefreshScript(MonoBehaviour script)
		{
			if (!script.m_GameObject.IsLive)
				return;
			if (script.m_Enabled)
				Activate(script);
			else if (script.m_OnEnableSent)
			{
				script.m_OnEnableSent = false;
				Messages.Send(script, "OnDisable");
			}
		}

		static void Activate(MonoBehaviour script)
		{
			if (!script.m_GameObject.IsLive)
				return;
			if (!script.m_Awoken)
			{
				script.m_Awoken = true;
				Messages.Send(script, "Awake");
			}
			if (script.m_Enabled && !script.m_OnEnableSent && !script.m_Destroyed && script.m_GameObject.IsLive)
			{
				script.m_OnEnableSent = true;
				if (!script.m_Started && !script.m_StartPending)
				{
					script.m_StartPending = true;
					s_PendingStart.Add(script);
				}
				Messages.Send(script, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour script)
		{
			if (script.m_OnEnableSent)
			{
				script.m_OnEnableSent = false;
				Messages.Send(script, "OnDisable");
			}
			Coroutines.StopAll(script);
		}

		#endregion

		#region Hierarchy

		internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
		{
			if ((object)parent != null && parent.IsChildOf(t))
			{
				Debug.LogError("Cannot make " + t.name + " a child of itself or of its own children.");
				return;
			}
			if (ReferenceEquals(t.m_Parent, parent) && ((object)parent != null || s_Roots.Contains(t)))
				return;
			Vector3 worldPosition = t.position;
			Quaternion worldRotation = t.rotation;
			Vector3 worldScale = t.WorldScale;
			bool wasAsset = t.m_GameObject.IsAsset;

			t.Siblings.Remove(t);
			t.m_Parent = parent;
			if ((object)parent != null)
				parent.m_Children.Add(t);
			else
			{
				t.m_GameObject.m_IsAsset = wasAsset;
				if (!wasAsset)
					s_Roots.Add(t);
			}

			if (worldPositionStays)
			{
				t.rotation = worldRotation;
				Vector3 parentScale = (object)parent != null ? parent.WorldScale : Vector3.one;
				t.m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				t.position = worldPosition;
			}
			Refresh(t.m_GameObject);
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		#endregion

		#region Destroy

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null || IsTemplate(obj))
				return;
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		// Runs the Destroy calls that are due (end of frame).
		internal static void ProcessDestroys()
		{
			for (int i = 0; i < s_PendingDestroy.Count; i++)
			{
				KeyValuePair<Object, float> entry = s_PendingDestroy[i];
				if (entry.Value > Time.time)
					continue;
				s_PendingDestroy.RemoveAt(i--);
				DestroyNow(entry.Key);
			}
		}

		// A prefab template (or a part of one) is an asset: Destroy refuses it, as the engine does.
		static bool IsTemplate(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go == null && obj is Component)
				go = ((Component)obj).m_GameObject;
			if ((object)go == null || !go.IsAsset)
				return false;
			Debug.LogError("Destroying assets is not permitted: " + obj.name);
			return true;
		}

		internal static void DestroyNow(Object obj, bool allowDestroyingAssets = false)
		{
			if (obj == null || (!allowDestroyingAssets && IsTemplate(obj)))
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = obj as Component;
			if ((object)c != null)
			{
				DestroyComponent(c);
				return;
			}
			ScriptableObject asset = obj as ScriptableObject;
			if ((object)asset != null)
			{
				Messages.Send(asset, "OnDisable");
				Messages.Send(asset, "OnDestroy");
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			AddSubtree(go.m_Transform, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if ((object)script != null && !script.m_Destroyed)
						Deactivate(script);
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if ((object)script != null && !script.m_Destroyed && script.m_Awoken)
						Messages.Send(script, "OnDestroy");
				}
			}
			Transform t = go.m_Transform;
			t.Siblings.Remove(t);
			t.m_Parent = null;
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if ((object)script != null)
			{
				Deactivate(script);
				if (script.m_Awoken)
					Messages.Send(script, "OnDestroy");
			}
			c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		#endregion

		#region Frame

		// Start for every script that became enabled since; scripts made in a Start get theirs in the same pass.
		internal static void RunStarts()
		{
			for (int pass = 0; pass < 16 && s_PendingStart.Count > 0; pass++)
			{
				MonoBehaviour[] pending = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (MonoBehaviour script in pending)
				{
					script.m_StartPending = false;
					if (script.m_Destroyed || script.m_Started || !script.m_Enabled || !script.m_GameObject.IsLive)
						continue;
					script.m_Started = true;
					Messages.Send(script, "Start");
				}
			}
		}

		// Sends a per-frame message (Update, LateUpdate, FixedUpdate) to every started, enabled, live script.
		internal static void SendToScripts(string message)
		{
			foreach (MonoBehaviour script in s_Scripts.ToArray())
			{
				if (script.m_Destroyed || !script.m_Started || !script.m_Enabled || !script.m_GameObject.IsLive)
					continue;
				Messages.Send(script, message);
			}
		}

		// Sends an application message (OnApplicationPause/Focus/Quit) to every script on a live object.
		internal static void SendToLiveScripts(string message, object argument)
		{
			foreach (MonoBehaviour script in s_Scripts.ToArray())
			{
				if (script.m_Destroyed || !script.m_GameObject.IsLive)
					continue;
				if (argument == null)
					Messages.Send(script, message);
				else
					Messages.Send(script, message, argument);
			}
		}

		internal static void Compact()
		{
			s_Scripts.RemoveAll(s => s.m_Destroyed);
		}

		// Tears the whole scene down (OnDisable/OnDestroy sent) and forgets every pending call.
		internal static void Clear()
		{
			// An OnDestroy may make new objects (a singleton asked for again): they go in the next pass.
			for (int pass = 0; pass < 8 && s_Roots.Count > 0; pass++)
			{
				foreach (Transform root in s_Roots.ToArray())
					DestroyNow(root.m_GameObject);
			}
			List<GameObject> left = new List<GameObject>();
			foreach (Transform root in s_Roots)
				AddSubtree(root, left);
			foreach (GameObject go in left)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Roots.Clear();
			s_Scripts.Clear();
			s_PendingStart.Clear();
			s_PendingDestroy.Clear();
		}

		// Destroys the scene's objects not kept by DontDestroyOnLoad (a single-mode scene load).
		internal static void UnloadScene()
		{
			foreach (Transform root in s_Roots.ToArray())
			{
				if (!root.m_GameObject.m_DontDestroyOnLoad)
					DestroyNow(root.m_GameObject);
			}
		}

		#endregion
	}
}
