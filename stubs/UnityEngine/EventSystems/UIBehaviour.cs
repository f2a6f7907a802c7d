// Stand-in for the Unity engine: UnityEngine.EventSystems.UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Base of every UI component. The engine calls these messages as it does for any
	/// MonoBehaviour; subclasses override them.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected UIBehaviour()
		{
		}

		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		/// <summary>True while the component is enabled on an active object.</summary>
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
