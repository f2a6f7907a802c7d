// Stand-in for the Unity engine: AsyncOperation (a coroutine waits for isDone) and ResourceRequest.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : m_Progress; }
		}

		// A scene load stops at 0.9 until this is true.
		public bool allowSceneActivation { get; set; } = true;

		internal void Complete()
		{
			if (m_IsDone)
				return;
			m_IsDone = true;
			m_Progress = 1f;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}
}
