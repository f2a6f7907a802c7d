// Stand-in for the Unity engine: the engine's small enums.
namespace UnityEngine
{
	/// <summary>
	/// Only these members, numbered from zero; Unity's RuntimePlatform has more members and other
	/// numbers (WindowsEditor is 7 there), so int casts do not match.
	/// </summary>
	public enum RuntimePlatform
	{
		WindowsEditor,
		WindowsPlayer,
		OSXEditor,
		OSXPlayer,
		LinuxEditor,
		LinuxPlayer,
		IPhonePlayer,
		Android,
		WebGLPlayer,
		IOSPlayer = IPhonePlayer
	}

	public enum SystemLanguage
	{
		Afrikaans,
		Arabic,
		Basque,
		Belarusian,
		Bulgarian,
		Catalan,
		Chinese,
		Czech,
		Danish,
		Dutch,
		English,
		Estonian,
		Faroese,
		Finnish,
		French,
		German,
		Greek,
		Hebrew,
		Hungarian,
		Icelandic,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Latvian,
		Lithuanian,
		Norwegian,
		Polish,
		Portuguese,
		Romanian,
		Russian,
		SerboCroatian,
		Slovak,
		Slovenian,
		Spanish,
		Swedish,
		Thai,
		Turkish,
		Ukrainian,
		Vietnamese,
		ChineseSimplified,
		ChineseTraditional,
		Unknown
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public enum StackTraceLogType
	{
		None,
		ScriptOnly,
		Full
	}

	public enum PrimitiveType
	{
		Sphere,
		Capsule,
		Cylinder,
		Cube,
		Plane,
		Quad
	}

	public enum Space
	{
		World,
		Self
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[System.Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = DontSaveInEditor | DontSaveInBuild | DontUnloadUnusedAsset,
		HideAndDontSave = HideInHierarchy | NotEditable | DontSave
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
