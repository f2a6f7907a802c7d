// Stand-in for the Unity engine: UnityEngine.EventSystems.EventSystem. No input is read; it only
// keeps the current selection.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		/// <summary>The last enabled event system, or null.</summary>
		public static EventSystem current { get; set; }

		[System.NonSerialized]
		private GameObject selected;

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			this.selected = selected;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			current = this;
		}

		protected override void OnDisable()
		{
			if (current == this)
				current = null;
			base.OnDisable();
		}
	}
}
