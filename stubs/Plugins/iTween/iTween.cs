// Stand-in for iTween (global class), in the game's customised form: MoveTo/ScaleTo/RotateTo/ValueTo
// return the iTween component they add to the target, and a callback may be a method name or a delegate.
// A tween is a component on the target that, each frame, moves its value from the start towards the end
// (in a straight line: the ease type is accepted, not applied) and lands on the end value after its
// "time" (default 1 s, after "delay"), then calls "oncomplete" and removes itself.
// Callbacks: "onstart", "onupdate" (given the current value for ValueTo) and "oncomplete"; a string is
// sent as a message to the "...target" object (default the tween's own object), a delegate is invoked.
// Keys are read case-insensitively; unknown keys are ignored.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad,
		easeInExpo,
		easeOutExpo,
		linear,
		easeInCirc,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack
	}

	private enum Kind
	{
		Move,
		Scale,
		Rotate,
		Value
	}

	private const float DEFAULT_TIME = 1f;

	private Kind kind;
	private Hashtable args;
	private float time;
	private float delay;
	private float elapsed;
	private bool started;
	private bool stopped;

	// Move, Scale, Rotate: the transform vector and which of its axes the tween drives.
	private bool isLocal;
	private Vector3 fromVector;
	private Vector3 toVector;
	private readonly bool[] axes = new bool[3];

	// Value: float, Vector2 or Vector3.
	private object fromValue;
	private object toValue;

	#region Creation

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Readies the target for tweens; nothing needs readying here.</summary>
	public static void Init(GameObject target)
	{
	}

	public static iTween MoveTo(GameObject target, Hashtable args)
	{
		return Launch(target, Kind.Move, args);
	}

	public static iTween ScaleTo(GameObject target, Hashtable args)
	{
		return Launch(target, Kind.Scale, args);
	}

	public static iTween ScaleTo(GameObject target, Vector3 scale, float time)
	{
		return Launch(target, Kind.Scale, Hash("scale", scale, "time", time));
	}

	public static iTween RotateTo(GameObject target, Hashtable args)
	{
		return Launch(target, Kind.Rotate, args);
	}

	public static iTween ValueTo(GameObject target, Hashtable args)
	{
		return Launch(target, Kind.Value, args);
	}

	/// <summary>Stops every tween on the target where it is; their callbacks are not called.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	private static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		Hashtable cleanArgs = new Hashtable();
		foreach (DictionaryEntry entry in args)
			cleanArgs[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = cleanArgs;
		tween.time = cleanArgs.ContainsKey("time") ? Convert.ToSingle(cleanArgs["time"]) : DEFAULT_TIME;
		tween.delay = cleanArgs.ContainsKey("delay") ? Convert.ToSingle(cleanArgs["delay"]) : 0f;
		tween.isLocal = cleanArgs.ContainsKey("islocal") && (bool)cleanArgs["islocal"];
		return tween;
	}

	#endregion

	#region Running

	void Update()
	{
		if (stopped)
			return;

		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;

		if (!started)
			Begin();

		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		object value = Step(t);
		Call("onupdate", value);

		if (t >= 1f && !stopped)
		{
			stopped = true;
			Call("oncomplete", null);
			Destroy(this);
		}
	}

	// Takes the start values (as they are when the tween starts) and the end values.
	private void Begin()
	{
		started = true;
		if (kind == Kind.Value)
		{
			fromValue = args["from"];
			toValue = args["to"];
		}
		else
		{
			string vectorKey = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
			fromVector = Read();
			toVector = fromVector;
			if (args.ContainsKey(vectorKey))
			{
				toVector = ToVector3(args[vectorKey]);
				axes[0] = axes[1] = axes[2] = true;
			}
			string[] axisKeys = { "x", "y", "z" };
			for (int i = 0; i < 3; i++)
			{
				if (args.ContainsKey(axisKeys[i]))
				{
					toVector[i] = Convert.ToSingle(args[axisKeys[i]]);
					axes[i] = true;
				}
			}
		}
		Call("onstart", null);
	}

	// Applies the value at t (0..1) and returns it for ValueTo (null for the others).
	private object Step(float t)
	{
		if (kind == Kind.Value)
			return Lerp(fromValue, toValue, t);

		Vector3 value = Read();
		Vector3 target = fromVector + (toVector - fromVector) * t;
		for (int i = 0; i < 3; i++)
		{
			if (axes[i])
				value[i] = target[i];
		}
		Write(value);
		return null;
	}

	private Vector3 Read()
	{
		switch (kind)
		{
			case Kind.Move:
				return isLocal ? transform.localPosition : transform.position;
			case Kind.Scale:
				return transform.localScale;
			default:
				return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	private void Write(Vector3 value)
	{
		switch (kind)
		{
			case Kind.Move:
				if (isLocal)
					transform.localPosition = value;
				else
					transform.position = value;
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			default:
				if (isLocal)
					transform.localEulerAngles = value;
				else
					transform.eulerAngles = value;
				break;
		}
	}

	private static object Lerp(object from, object to, float t)
	{
		if (to is Vector2)
		{
			Vector2 a = from is Vector2 ? (Vector2)from : (Vector2)ToVector3(from);
			return a + ((Vector2)to - a) * t;
		}
		if (to is Vector3)
		{
			Vector3 a = ToVector3(from);
			return a + ((Vector3)to - a) * t;
		}
		float start = Convert.ToSingle(from);
		return start + (Convert.ToSingle(to) - start) * t;
	}

	private static Vector3 ToVector3(object value)
	{
		if (value is Vector2)
			return (Vector2)value;
		return (Vector3)value;
	}

	// A method name is sent to the "<name>target" object (default this one); a delegate is invoked.
	private void Call(string name, object value)
	{
		object callback = args[name];
		if (callback == null)
			return;

		if (callback is Action)
		{
			((Action)callback)();
			return;
		}
		Delegate action = callback as Delegate;
		if (action != null)
		{
			action.DynamicInvoke(action.Method.GetParameters().Length == 1 ? new[] { value } : null);
			return;
		}

		GameObject target = args[name + "target"] as GameObject;
		if (target == null)
			target = gameObject;
		target.SendMessage(callback.ToString(), value, SendMessageOptions.DontRequireReceiver);
	}

	#endregion

	#region Easing

	public static float easeOutExpo(float start, float end, float value)
	{
		return (end - start) * (1f - Mathf.Pow(2f, -10f * value)) + start;
	}

	public static float easeOutBack(float start, float end, float value)
	{
		const float overshoot = 1.70158f;
		value -= 1f;
		return (end - start) * (value * value * ((overshoot + 1f) * value + overshoot) + 1f) + start;
	}

	#endregion
}
