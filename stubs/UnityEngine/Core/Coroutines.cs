// Stand-in for the Unity engine: coroutines and the things they can wait for.
// A coroutine runs to its first yield at once; afterwards PlayerLoop resumes it after Update (or at the end of the
// frame for WaitForEndOfFrame). It stops with its object (deactivated or destroyed).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Coroutine,
			Custom,
			Async
		}

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal object m_Target;
		internal Coroutine m_Nested;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A yield that keeps the coroutine waiting while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_Until;

		public WaitForSecondsRealtime(float time)
		{
			m_Until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < m_Until; }
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Active = new List<Coroutine>();

		#region Start and stop

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null.");
				return null;
			}
			if ((object)owner.m_GameObject == null || !owner.m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Active.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co)
		{
			// The owner is not checked in this stub, so a handle started on another behaviour is
			// stopped too; Unity stops only a coroutine running on the behaviour it is called on.
			if (co != null)
				Kill(co);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Owner == owner && co.m_Routine == routine)
					Kill(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			if (s_Active.Count == 0)
				return;
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (ReferenceEquals(co.m_Owner, owner))
					Kill(co);
			}
		}

		static void Kill(Coroutine co)
		{
			if (co.m_Done)
				return;
			co.m_Done = true;
			s_Active.Remove(co);
			if (co.m_Nested != null)
				Kill(co.m_Nested);
			foreach (Coroutine waiter in co.m_Waiters)
			{
				waiter.m_Wait = Coroutine.Wait.NextFrame;
				waiter.m_Frame = Time.frameCount + 1;
			}
			co.m_Waiters.Clear();
		}

		internal static void Clear()
		{
			s_Active.Clear();
		}

		#endregion

		#region Running

		static void Step(Coroutine co)
		{
			if (co.m_Done)
				return;
			bool moved;
			try
			{
				moved = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e, co.m_Owner);
				moved = false;
			}
			if (co.m_Done)
				return;
			if (!moved)
			{
				Finish(co);
				return;
			}
			Schedule(co, co.m_Routine.Current);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Active.Remove(co);
			Coroutine[] waiters = co.m_Waiters.ToArray();
			co.m_Waiters.Clear();
			foreach (Coroutine waiter in waiters)
			{
				if (waiter.m_Nested == co)
					waiter.m_Nested = null;
				Step(waiter);
			}
		}

		static void Schedule(Coroutine co, object current)
		{
			co.m_Wait = Coroutine.Wait.NextFrame;
			co.m_Frame = Time.frameCount + 1;
			co.m_Target = null;
			if (current == null)
				return;
			WaitForSeconds seconds = current as WaitForSeconds;
			if (seconds != null)
			{
				co.m_Wait = Coroutine.Wait.Seconds;
				co.m_Until = Time.time + seconds.m_Seconds;
				return;
			}
			if (current is WaitForEndOfFrame)
			{
				co.m_Wait = Coroutine.Wait.EndOfFrame;
				co.m_Frame = PlayerLoop.BeforeEndOfFrame ? Time.frameCount : Time.frameCount + 1;
				return;
			}
			Coroutine other = current as Coroutine;
			if (other != null)
			{
				WaitFor(co, other);
				return;
			}
			if (current is CustomYieldInstruction)
			{
				co.m_Wait = Coroutine.Wait.Custom;
				co.m_Target = current;
				return;
			}
			if (current is AsyncOperation)
			{
				co.m_Wait = Coroutine.Wait.Async;
				co.m_Target = current;
				return;
			}
			IEnumerator nested = current as IEnumerator;
			if (nested != null)
			{
				Coroutine child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested };
				s_Active.Add(child);
				co.m_Nested = child;
				Step(child);
				WaitFor(co, child);
			}
		}

		static void WaitFor(Coroutine co, Coroutine other)
		{
			if (other.m_Done)
				return;
			co.m_Wait = Coroutine.Wait.Coroutine;
			other.m_Waiters.Add(co);
		}

		static bool IsReady(Coroutine co, int frame)
		{
			if (frame < co.m_Frame)
				return false;
			switch (co.m_Wait)
			{
				case Coroutine.Wait.NextFrame:
					return true;
				case Coroutine.Wait.Seconds:
					return Time.time >= co.m_Until;
				case Coroutine.Wait.Custom:
					return !((CustomYieldInstruction)co.m_Target).keepWaiting;
				case Coroutine.Wait.Async:
					return ((AsyncOperation)co.m_Target).isDone;
				default:
					return false;
			}
		}

		// After Update: resumes the coroutines whose wait is over.
		internal static void Run(int frame)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Done)
					continue;
				if (co.m_Owner == null || !co.m_Owner.m_GameObject.IsLive)
				{
					Kill(co);
					continue;
				}
				bool ready;
				try
				{
					ready = IsReady(co, frame);
				}
				catch (Exception e)
				{
					Debug.LogException(e, co.m_Owner);
					Kill(co);
					continue;
				}
				if (ready)
					Step(co);
			}
		}

		// At the end of the frame: resumes the coroutines waiting for it.
		internal static void RunEndOfFrame(int frame)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (!co.m_Done && co.m_Wait == Coroutine.Wait.EndOfFrame && frame >= co.m_Frame)
					Step(co);
			}
		}

		#endregion
	}
}
