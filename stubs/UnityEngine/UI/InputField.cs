// Stand-in for the Unity engine: UnityEngine.UI.InputField. Holds its text (cut to
// characterLimit); a change raises onValueChanged. No keyboard is read: whoever simulates the
// end of an edit raises onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[SerializeField]
		private string m_Text = string.Empty;

		[SerializeField]
		private int m_CharacterLimit;

		[SerializeField]
		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		[SerializeField]
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		/// <summary>The text; null is kept as empty and text beyond characterLimit is dropped.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
					newText = newText.Substring(0, m_CharacterLimit);
				if (m_Text == newText)
					return;
				m_Text = newText;
				m_OnValueChanged.Invoke(m_Text);
			}
		}

		/// <summary>Most characters the text may hold; 0 means no limit.</summary>
		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = Math.Max(0, value); }
		}

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}
	}
}
