// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass. This is a desktop
// player: there is no Java VM, so, as in the engine's desktop players, creating one throws.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private const string NoJava = "AndroidJavaObject: there is no Java VM on this platform (desktop player); {0} is not available.";

		public AndroidJavaObject(string className, params object[] args)
		{
			throw new Exception(string.Format(NoJava, className));
		}

		// For AndroidJavaClass, whose constructor throws the same way.
		internal AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			throw new Exception(string.Format(NoJava, methodName));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw new Exception(string.Format(NoJava, methodName));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			throw new Exception(string.Format(NoJava, methodName));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw new Exception(string.Format(NoJava, fieldName));
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw new Exception(string.Format("AndroidJavaClass: there is no Java VM on this platform (desktop player); {0} is not available.", className));
		}
	}
}
