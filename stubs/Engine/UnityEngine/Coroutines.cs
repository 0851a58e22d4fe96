// Stand-in for Unity's coroutine scheduler, Coroutine and the yield instructions (Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done;
		internal object m_Wait;
		internal double m_Until;
		internal int m_Frame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Waits while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	// Runs coroutines on simulated time: yield null or a number = next frame, WaitForSeconds = game time,
	// CustomYieldInstruction = while keepWaiting, IEnumerator/Coroutine = until it ends, WaitForEndOfFrame.
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			all.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.m_Routine.MoveNext()) { co.m_Done = true; return; }
			}
			catch (Exception e) { co.m_Done = true; Debug.LogException(e); return; }
			object y = co.m_Routine.Current;
			co.m_Frame = Time.frameCount;
			co.m_Wait = y;
			if (y is WaitForSeconds) co.m_Until = Engine.s_Time + ((WaitForSeconds)y).m_Seconds - 1e-6;
			else if (y is IEnumerator && !(y is CustomYieldInstruction)) co.m_Wait = Start(co.m_Owner, (IEnumerator)y, null);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (endOfFrame) return w is WaitForEndOfFrame;
			if (w is WaitForEndOfFrame || Time.frameCount <= co.m_Frame) return false;
			if (w is WaitForSeconds) return Engine.s_Time >= co.m_Until;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			return true;
		}

		internal static void Step(bool endOfFrame)
		{
			foreach (Coroutine co in all.ToArray())
			{
				if (co.m_Done) continue;
				if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (Ready(co, endOfFrame)) Advance(co);
			}
			all.RemoveAll(c => c.m_Done);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in all) if (co.m_Owner == owner && match(co)) co.m_Done = true;
		}
	}
}
