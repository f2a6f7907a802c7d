// Stand-in for the Unity engine: UnityEngine.TextAsset, a text or binary file served by Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
