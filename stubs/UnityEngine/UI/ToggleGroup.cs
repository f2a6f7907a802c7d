// Stand-in for the Unity engine: UnityEngine.UI.ToggleGroup. Keeps at most one of its toggles on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField]
		private bool m_AllowSwitchOff;

		private readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
				toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		/// <summary>Turns every other toggle of the group off.</summary>
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
					other.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			return toggles.Any(t => t.isOn);
		}

		/// <summary>The group's toggles that are on, in the order they joined.</summary>
		public IEnumerable<Toggle> ActiveToggles()
		{
			return toggles.Where(t => t.isOn);
		}
	}
}
