// Stand-in for the Unity engine: UnityEngine.ScriptableObject, a data asset made from a script class.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		// Made with its constructor, then Awake and OnEnable as in the engine.
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
			asset.name = "";
			Messages.Send(asset, "Awake");
			Messages.Send(asset, "OnEnable");
			return asset;
		}
	}
}
