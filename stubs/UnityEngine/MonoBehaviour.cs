// Stand-in for UnityEngine.MonoBehaviour (messages, Invoke, coroutines) and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabledCalled;

		public static void print(object message) { Debug.Log(message); }

		// Awake once, then OnEnable if enabled; called when the object is active in a live hierarchy.
		internal void Wake()
		{
			if (destroyed || !gameObject.activeInHierarchy) return;
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if (enabledField && !onEnabledCalled && !destroyed && gameObject.activeInHierarchy)
			{
				onEnabledCalled = true;
				Engine.Send(this, "OnEnable");
			}
		}

		internal void Sleep()
		{
			if (onEnabledCalled)
			{
				onEnabledCalled = false;
				Engine.Send(this, "OnDisable");
			}
			StopAllCoroutines();
		}

		internal void EnabledChanged()
		{
			if (!gameObject.live || destroyed || !gameObject.activeInHierarchy) return;
			if (enabledField) Wake();
			else if (onEnabledCalled)
			{
				onEnabledCalled = false;
				Engine.Send(this, "OnDisable");
			}
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Engine.StartCoroutine(this, Engine.Call(this, methodName, value, value != null) as IEnumerator, methodName);
		}
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int lastStepFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Jumps from 0 to 1 only when isDone is set; Unity reports intermediate progress while a
		/// scene loads.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		public bool allowSceneActivation = true;
	}
}
