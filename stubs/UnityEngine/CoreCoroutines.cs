// Stand-in for Unity 4's UnityEngine: coroutines and what they yield (null, WaitForSeconds, WaitForEndOfFrame, AsyncOperation...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Start steps a routine at once through its stack of nested IEnumerators until it yields any
	/// other value, then records that value and the frame. Run, called after Update and again after
	/// LateUpdate, steps again each routine whose wait Ready finds over. A routine that ends
	/// resumes at once the routines still waiting for it.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		// The running IEnumerator on top; a yielded IEnumerator runs nested above the one that yielded it.
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int yieldFrame;
		internal double resumeTime;
		internal bool done;
		internal List<Coroutine> waiters;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		// Game time: scaled by Time.timeScale.
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation()
		{
		}

		public bool isDone { get; internal set; }

		public float progress
		{
			// Only 0 or 1 in this stub, unlike Unity, which reports fractional progress while a
			// load is under way.
			get { return isDone ? 1f : 0f; }
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		// Runs the routine at once up to its first yield, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null.");
				return null;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.methodName = methodName;
			coroutine.stack.Push(routine);
			running.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static void Step(Coroutine coroutine)
		{
			while (!coroutine.done)
			{
				IEnumerator top = coroutine.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Host.ReportException(e);
					Finish(coroutine, false);
					return;
				}
				if (coroutine.done)
				{
					return;
				}
				if (!moved)
				{
					coroutine.stack.Pop();
					if (coroutine.stack.Count == 0)
					{
						Finish(coroutine, true);
						return;
					}
					continue;
				}
				object current = top.Current;
				IEnumerator nested = current as IEnumerator;
				if (nested != null)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.waitingFor = current;
				coroutine.yieldFrame = Host.FrameCount;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
				{
					coroutine.resumeTime = Time.gameTime + wait.seconds;
				}
				Coroutine other = current as Coroutine;
				if (other != null && !other.done)
				{
					if (other.waiters == null)
					{
						other.waiters = new List<Coroutine>();
					}
					other.waiters.Add(coroutine);
				}
				return;
			}
		}

		// A coroutine that ran to its end resumes those waiting for it at once.
		static void Finish(Coroutine coroutine, bool resumeWaiters)
		{
			coroutine.done = true;
			coroutine.stack.Clear();
			if (!resumeWaiters || coroutine.waiters == null)
			{
				return;
			}
			foreach (Coroutine waiter in coroutine.waiters)
			{
				if (!waiter.done && ReferenceEquals(waiter.waitingFor, coroutine) && Alive(waiter))
				{
					waiter.waitingFor = null;
					Step(waiter);
				}
			}
		}

		static bool Alive(Coroutine coroutine)
		{
			return !Object.IsNull(coroutine.owner) && !coroutine.owner.destroying && coroutine.owner.gameObject.activeInHierarchy;
		}

		// The frame's pass after Update (endOfFrame false) or after LateUpdate (true).
		internal static void Run(bool endOfFrame)
		{
			foreach (Coroutine coroutine in running.ToArray())
			{
				if (coroutine.done)
				{
					continue;
				}
				if (!Alive(coroutine))
				{
					Finish(coroutine, false);
					continue;
				}
				if (Ready(coroutine, endOfFrame))
				{
					coroutine.waitingFor = null;
					Step(coroutine);
				}
			}
			running.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine coroutine, bool endOfFrame)
		{
			object waitingFor = coroutine.waitingFor;
			if (waitingFor is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Host.FrameCount <= coroutine.yieldFrame)
			{
				return false;
			}
			if (waitingFor is WaitForSeconds)
			{
				return Time.gameTime + 1e-6 >= coroutine.resumeTime;
			}
			AsyncOperation operation = waitingFor as AsyncOperation;
			if (operation != null)
			{
				return operation.isDone;
			}
			Coroutine other = waitingFor as Coroutine;
			if (other != null)
			{
				return other.done;
			}
			return true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in running)
			{
				if (ReferenceEquals(coroutine.owner, owner) && !coroutine.done)
				{
					Finish(coroutine, false);
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine coroutine in running)
			{
				if (ReferenceEquals(coroutine.owner, owner) && coroutine.methodName == methodName && !coroutine.done)
				{
					Finish(coroutine, false);
				}
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine coroutine in running)
			{
				coroutine.done = true;
			}
			running.Clear();
		}
	}
}
