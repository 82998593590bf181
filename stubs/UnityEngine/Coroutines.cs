// Stands in for the Unity engine: coroutines and what they can wait for (yield null,
// WaitForSeconds on scaled time, WaitForEndOfFrame, another coroutine, a nested IEnumerator,
// AsyncOperation and its requests, CustomYieldInstruction such as WWW).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Waited on while keepWaiting is true, checked once a frame after Update.
	/// </summary>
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

		public void Reset()
		{
		}
	}

	/// <summary>
	/// A job the engine finishes in a later frame (a scene or resource load, an unload).
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : 0f; }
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

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_AssetBundle;

		public AssetBundle assetBundle
		{
			get { return m_AssetBundle; }
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset
		{
			get { return m_Asset; }
		}
	}

	/// <summary>
	/// A running coroutine: an IEnumerator stepped by the frame loop.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		private enum Wait
		{
			NextFrame,
			Seconds,
			EndOfFrame,
			Operation,
			Coroutine
		}

		internal readonly MonoBehaviour m_Owner;

		internal readonly IEnumerator m_Routine;

		internal readonly string m_MethodName;

		/// <summary>
		/// The coroutine that yielded this one's IEnumerator and goes on when it ends.
		/// </summary>
		internal Coroutine m_Parent;

		private Coroutine m_Child;

		private readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal bool m_Done;

		private bool m_Stepping;

		private Wait m_Wait;

		private int m_WaitFrame;

		private float m_WaitUntil;

		private AsyncOperation m_Operation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}

		/// <summary>
		/// Runs the routine to its next yield and notes what it waits for.
		/// </summary>
		internal void Step()
		{
			if (m_Done)
			{
				return;
			}
			bool more;
			m_Stepping = true;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			finally
			{
				m_Stepping = false;
			}
			if (m_Done)
			{
				return;
			}
			if (!more)
			{
				Finish();
				return;
			}
			m_WaitFrame = Time.frameCount;
			object current = m_Routine.Current;
			if (current is WaitForSeconds seconds)
			{
				m_Wait = Wait.Seconds;
				m_WaitUntil = Time.time + seconds.m_Seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				m_Wait = Wait.EndOfFrame;
			}
			else if (current is AsyncOperation operation)
			{
				m_Wait = Wait.Operation;
				m_Operation = operation;
			}
			else if (current is Coroutine other)
			{
				if (other.m_Done)
				{
					m_Wait = Wait.NextFrame;
				}
				else
				{
					m_Wait = Wait.Coroutine;
					other.m_Waiters.Add(this);
				}
			}
			else if (current is IEnumerator nested)
			{
				Coroutine child = new Coroutine(m_Owner, nested, null);
				child.m_Parent = this;
				m_Child = child;
				m_Wait = Wait.Coroutine;
				EngineHost.s_Coroutines.Add(child);
				m_Stepping = true;
				child.Step();
				m_Stepping = false;
				if (child.m_Done)
				{
					// Ended without waiting: the parent goes on next frame.
					m_Child = null;
					m_Wait = Wait.NextFrame;
				}
			}
			else
			{
				m_Wait = Wait.NextFrame;
			}
		}

		private void Finish()
		{
			m_Done = true;
			Coroutine parent = m_Parent;
			if (parent != null && parent.m_Child == this && !parent.m_Stepping)
			{
				parent.m_Child = null;
				parent.Step();
			}
			foreach (Coroutine waiter in m_Waiters.ToArray())
			{
				waiter.Step();
			}
			m_Waiters.Clear();
		}

		internal void Stop()
		{
			m_Done = true;
			if (m_Child != null)
			{
				m_Child.Stop();
			}
		}

		/// <summary>
		/// Called once a frame after Update: goes on if what it waits for has come (never in the
		/// frame the wait began).
		/// </summary>
		internal void Resume()
		{
			if (m_Done || Time.frameCount <= m_WaitFrame)
			{
				return;
			}
			switch (m_Wait)
			{
				case Wait.NextFrame:
					Step();
					break;
				case Wait.Seconds:
					if (Time.time >= m_WaitUntil)
					{
						Step();
					}
					break;
				case Wait.Operation:
					if (m_Operation.isDone)
					{
						Step();
					}
					break;
			}
		}

		internal void ResumeAtEndOfFrame()
		{
			if (!m_Done && m_Wait == Wait.EndOfFrame)
			{
				Step();
			}
		}
	}
}
