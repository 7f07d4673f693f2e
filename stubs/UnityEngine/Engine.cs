// Stand-in for Unity's player loop: the host drives frames; messages, invokes, coroutines and deferred destroys run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives a simulated Unity player loop for code written against Unity. The host calls Frame
	/// with the elapsed seconds, and each call passes that to Time.Advance and then runs pending
	/// Start messages, FixedUpdate, Update, due invokes, ready coroutines, tween callbacks and
	/// LateUpdate in that order. It then runs end-of-frame coroutines, due destroys and any
	/// requested scene load. Objects and behaviours join the static lists through Register,
	/// MakeLive or ComponentAdded, and leave them only at the end of Frame or in Reset, after they
	/// are flagged destroyed. Messages are found by reflection and cached per type, name and
	/// argument shape, and a message that returns IEnumerator becomes a coroutine.
	/// </summary>
	public static class Engine
	{
		public static event Action OnReset;
		public static event Action TweenUpdate;
		public static Action<int> SceneBuilder;
		// Exceptions thrown by messages, invokes and coroutines: logged and kept here, as Unity logs and goes on.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static int building;
		internal static int sceneIndex;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int pendingScene = -1;
		static AsyncOperation pendingOperation;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time, repeat;
		}

		public static void Frame(float seconds)
		{
			Time.Advance(seconds);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per Frame call, whatever seconds are passed. Unity
			// runs it on a fixed timestep instead, which can mean zero or several calls in one
			// frame.
			ForEach("FixedUpdate");
			RunCoroutines(c => c.wait is WaitForFixedUpdate, false);
			ForEach("Update");
			RunInvokes();
			WWW.WaitForRequests();
			RunCoroutines(Ready, true);
			try { TweenUpdate?.Invoke(); } catch (Exception e) { Report(e); }
			ForEach("LateUpdate");
			RunCoroutines(c => c.wait is WaitForEndOfFrame, false);
			RunDestroys();
			LoadPendingScene();
			Input.EndFrame();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnApplicationPause", paused, true);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingScene = -1;
			sceneIndex = 0;
			Exceptions.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Camera.mainField = null;
			Resources.ClearCache();
			PlayerPrefs.Load();
			OnReset?.Invoke();
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- objects

		internal static void Register(GameObject go)
		{
			if (building > 0) return;
			go.live = true;
			objects.Add(go);
		}

		// A hierarchy built without messages joins the world: Awake/OnEnable where active.
		internal static void MakeLive(GameObject root)
		{
			Join(root);
			if (root.activeInHierarchy) Activate(root);
		}
		static void Join(GameObject go)
		{
			go.live = true;
			objects.Add(go);
			foreach (Component c in go.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (Transform child in go.transform.children) Join(child.gameObject);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			b.Wake();
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive) Activate(go);
			else Deactivate(go);
		}
		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Wake();
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Sleep();
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is Transform) obj = ((Transform)obj).gameObject;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				if (go.live && go.activeInHierarchy) Deactivate(go);
				Transform parent = go.transform.parentField;
				if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
				Remove(go);
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour) Retire((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour) Retire((MonoBehaviour)c);
				c.destroyed = true;
			}
			go.destroyed = true;
		}
		static void Retire(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.onEnabledCalled) b.Sleep();
			if (b.awoken) Send(b, "OnDestroy");
			b.destroyed = true;
			CancelInvoke(b, null);
			StopCoroutines(b, c => true);
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var due = destroys.Where(d => d.Value <= Time.time).ToList();
				if (due.Count == 0) return;
				destroys.RemoveAll(d => d.Value <= Time.time);
				foreach (var d in due) DestroyNow(d.Key);
			}
		}

		// ---- scenes

		internal static AsyncOperation RequestScene(int index)
		{
			pendingScene = index;
			return pendingOperation = new AsyncOperation();
		}
		static void LoadPendingScene()
		{
			if (pendingScene < 0) return;
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && ReferenceEquals(go.transform.parentField, null) && !go.dontDestroy) DestroyNow(go);
			sceneIndex = index;
			try { SceneBuilder?.Invoke(index); } catch (Exception e) { Report(e); }
			pendingOperation.isDone = true;
		}

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1);
				found = candidates.FirstOrDefault();
			}
			return methods[key] = found;
		}

		// Calls a message; a returned IEnumerator runs as a coroutine. Returns the method's result.
		internal static object Call(MonoBehaviour b, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(b.GetType(), name, withArg);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(b, args); }
			catch (Exception e) { Report(e); return null; }
		}

		internal static bool Send(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			if (FindMethod(b.GetType(), name, withArg) == null) return false;
			object r = Call(b, name, arg, withArg);
			if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
			return true;
		}

		static void ForEach(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed && FindMethod(b.GetType(), message, false) != null && b.isActiveAndEnabled)
					Send(b, message);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = behaviours.Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToList();
				if (pending.Count == 0) return;
				foreach (MonoBehaviour b in pending)
				{
					if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		// ---- invokes

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = b, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, b) && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour b, string method)
		{
			return invokes.Any(i => ReferenceEquals(i.target, b) && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.target.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat;
				else invokes.Remove(i);
				if (!Send(i.target, i.method))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (b.destroyed || !b.gameObject.live || !b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, b) && which(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			c.lastStepFrame = Time.frameCount;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); c.done = true; return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.wait = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				// Waiters resume in the order they yielded, as Unity's queues do.
				coroutines.Remove(c);
				coroutines.Add(c);
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.lastStepFrame == Time.frameCount) return false;
			object w = c.wait;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(Func<Coroutine, bool> ready, bool purge)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ready(c)) Step(c);
			if (purge) coroutines.RemoveAll(c => c.done);
		}
	}
}
