// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass, the bridge to the Android
// system's Java classes, which this machine lacks. Nothing reaches Java: every call made through
// one is noted (Calls) and answers a blank value (a blank AndroidJavaObject where an object is
// asked, an empty string, zero).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Every call, in order: "class.member(arguments)".</summary>
		public static readonly List<string> Calls = new List<string>();

		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Note(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Answer<ReturnType>(methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Answer<FieldType>(fieldName, new object[0]);
		}

		public void Dispose()
		{
		}

		public override string ToString()
		{
			return className;
		}

		private T Answer<T>(string member, object[] args)
		{
			Note(member, args);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(className + "." + member);
			if (typeof(T) == typeof(string))
				return (T)(object)string.Empty;
			return default(T);
		}

		private void Note(string member, object[] args)
		{
			Calls.Add(className + "." + member + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
