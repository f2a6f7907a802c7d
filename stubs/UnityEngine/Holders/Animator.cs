// Stand-in for the Unity engine: the Mecanim animation types (Animator, AnimatorStateInfo,
// controllers, clips, StateMachineBehaviour). No animation data exists and nothing moves: the
// Animator holds its parameters and the state last played; triggers stay set until reset.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }

		public AnimatorControllerParameterType type { get; set; }
	}

	public class AnimationClip : Object
	{
	}

	public class RuntimeAnimatorController : Object
	{
		private AnimationClip[] clips = new AnimationClip[0];

		/// <summary>The clips the controller plays.</summary>
		public virtual AnimationClip[] animationClips
		{
			get { return clips; }
		}
	}

	/// <summary>Plays another controller's states with some clips swapped, by clip name.</summary>
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		private readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get
			{
				AnimationClip clip;
				return overrides.TryGetValue(name, out clip) ? clip : null;
			}
			set { overrides[name] = value; }
		}

		public override AnimationClip[] animationClips
		{
			get { return runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0]; }
		}
	}

	/// <summary>A script placed on a state of an animator controller.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly int m_FullPath;
		private readonly int m_Name;
		private readonly int m_Tag;
		private readonly float m_Length;

		internal AnimatorStateInfo(int fullPath, int shortName, int tag, float length)
		{
			m_FullPath = fullPath;
			m_Name = shortName;
			m_Tag = tag;
			m_Length = length;
		}

		/// <summary>Hash of "Layer.State", e.g. "Base Layer.Idle".</summary>
		public int fullPathHash
		{
			get { return m_FullPath; }
		}

		/// <summary>Length of the state's clip, in seconds; 0 when it has none.</summary>
		public float length
		{
			get { return m_Length; }
		}

		/// <summary>True for the state's own name or its full path.</summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_FullPath || hash == m_Name;
		}

		public bool IsTag(string tag)
		{
			return Animator.StringToHash(tag) == m_Tag;
		}
	}

	public class Animator : Behaviour
	{
		private const string BaseLayer = "Base Layer";

		private readonly Dictionary<string, AnimatorControllerParameter> declared = new Dictionary<string, AnimatorControllerParameter>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly HashSet<string> bools = new HashSet<string>();
		private readonly HashSet<string> triggers = new HashSet<string>();
		private string stateName = "";

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorCullingMode cullingMode { get; set; }

		public float speed { get; set; } = 1f;

		public bool isInitialized
		{
			get { return isActiveAndEnabled; }
		}

		/// <summary>The parameters this animator has been given so far.</summary>
		public AnimatorControllerParameter[] parameters
		{
			get { return new List<AnimatorControllerParameter>(declared.Values).ToArray(); }
		}

		#region Parameters

		private void Declare(string name, AnimatorControllerParameterType type)
		{
			if (!declared.ContainsKey(name))
				declared[name] = new AnimatorControllerParameter { name = name, type = type };
		}

		public void SetTrigger(string name)
		{
			Declare(name, AnimatorControllerParameterType.Trigger);
			triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public void SetBool(string name, bool value)
		{
			Declare(name, AnimatorControllerParameterType.Bool);
			if (value)
				bools.Add(name);
			else
				bools.Remove(name);
		}

		public bool GetBool(string name)
		{
			return bools.Contains(name);
		}

		public void SetFloat(string name, float value)
		{
			Declare(name, AnimatorControllerParameterType.Float);
			floats[name] = value;
		}

		#endregion

		#region States

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.stateName = stateName ?? "";
		}

		/// <summary>Moves to the state at once; there is no blend to wait for.</summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			Play(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string shortName = stateName;
			string fullPath = stateName;
			int dot = stateName.LastIndexOf('.');
			if (dot >= 0)
				shortName = stateName.Substring(dot + 1);
			else
				fullPath = BaseLayer + "." + stateName;
			return new AnimatorStateInfo(StringToHash(fullPath), StringToHash(shortName), 0, 0f);
		}

		/// <summary>Puts parameters and state back to their defaults.</summary>
		public void Rebind()
		{
			floats.Clear();
			bools.Clear();
			triggers.Clear();
			stateName = "";
		}

		/// <summary>The scripts on the controller's states; without a state machine there are none.</summary>
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			return new T[0];
		}

		#endregion

		/// <summary>The CRC-32 of the name, as an int: the id of a state or parameter name.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}
	}
}
