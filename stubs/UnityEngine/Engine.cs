// Stand-in for Unity's player loop (Unity engine): lifecycle messages, coroutines, Invoke, deferred Destroy, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> liveObjects = new List<GameObject>();
		static readonly List<Component> liveComponents = new List<Component>();
		static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		static readonly List<InvokeState> invokes = new List<InvokeState>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int deferDepth;
		internal static readonly List<Exception> exceptions = new List<Exception>();

		class InvokeState { public MonoBehaviour owner; public string method; public float time, repeat; }

		/// <summary>
		/// Marks everything destroyed without sending OnDisable or OnDestroy, so no cleanup code
		/// runs, unlike unloading a scene in Unity.
		/// </summary>
		internal static void Reset()
		{
			foreach (GameObject go in liveObjects.ToArray()) go.destroyed = true;
			foreach (Component c in liveComponents) c.destroyed = true;
			liveObjects.Clear(); liveComponents.Clear(); coroutines.Clear(); invokes.Clear();
			destroyQueue.Clear(); deferred.Clear(); exceptions.Clear();
			deferDepth = 0;
		}

		// ---------- objects and activation ----------

		internal static void Register(GameObject go)
		{
			liveObjects.Add(go);
			go.sceneData = SceneManager.ActiveSceneData;
			if (deferDepth > 0)
			{
				go.pending = true;
				deferred.Add(go);
			}
			else go.liveActive = go.activeInHierarchy;
		}

		internal static void BeginDefer() { deferDepth++; }

		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list) go.pending = false;
			foreach (GameObject go in list) if (!go.destroyed) RefreshActive(go);
		}

		internal static void ComponentAdded(Component c)
		{
			liveComponents.Add(c);
			GameObject go = c.gameObject;
			if (go.isAsset || go.pending || !go.liveActive) return;
			Activate(c);
		}

		static void Activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Message(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.enabledLive && !c.destroyed && c.gameObject.liveActive)
			{
				c.enabledLive = true;
				Message(c, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			if (!c.enabledLive) return;
			c.enabledLive = false;
			Message(c, "OnDisable");
			StopCoroutines(c as MonoBehaviour, s => true);
		}

		internal static void RefreshActive(GameObject go)
		{
			if (go.isAsset || go.pending || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.liveActive)
			{
				go.liveActive = now;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					if (now) Activate(c); else Deactivate(c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) RefreshActive(child.gameObject);
		}

		internal static void RefreshEnabled(Behaviour b)
		{
			if (b.gameObject == null || !b.gameObject.liveActive || b.gameObject.pending || b.destroyed) return;
			if (b.enabled) Activate(b);
			else if (b.enabledLive)
			{
				b.enabledLive = false;
				Message(b, "OnDisable");
			}
		}

		// ---------- destroy ----------

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay <= 0 ? -1f : Time.time + delay));
		}

		// Destroyed (with no delay) before its first frame, as a duplicate singleton in Awake: Unity never starts it.
		static bool Doomed(Component c)
		{
			return destroyQueue.Any(d => d.Value < 0 && (d.Key == c || d.Key is GameObject g && c.transform.IsChildOf(g.transform)));
		}

		static void ProcessDestroyQueue()
		{
			foreach (var item in destroyQueue.ToArray())
			{
				if (item.Value >= 0 && Time.time < item.Value) continue;
				destroyQueue.Remove(item);
				DestroyNow(item.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			liveObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Deactivate(c);
			if (c.awoken) Message(c, "OnDestroy");
			c.destroyed = true;
			liveComponents.Remove(c);
			invokes.RemoveAll(i => i.owner == c);
			coroutines.RemoveAll(s => s.owner == c);
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			BeginDefer();
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				foreach (Object o in map.Values.ToArray())
					if (o is Component c && !(c is Transform)) Remap(c, map);
				clone.name = source.name + "(Clone)";
				if (position.HasValue)
				{
					clone.transform.position = position.Value;
					clone.transform.rotation = rotation;
				}
			}
			finally { EndDefer(); }
			return map.TryGetValue(original, out Object result) ? result : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			if (source.transform is RectTransform srt)
			{
				RectTransform rt = clone.AddComponent<RectTransform>();
				foreach (FieldInfo f in typeof(RectTransform).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					f.SetValue(rt, f.GetValue(srt));
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.destroyed = false;
				copy.awoken = copy.started = copy.enabledLive = false;
				copy.Attach(clone);
				copy.OnCloned();
				clone.components.Add(copy);
				liveComponents.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			if (!source.activeSelf) clone.SetActive(false);
			return clone;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					else if (v is Array a && !(v is string))
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
					else if (v is IList list && v.GetType().IsGenericType)
					{
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
						f.SetValue(c, copy);
					}
				}
		}

		// ---------- messages ----------

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static bool HasMethod(Component c, string name) { return Find(c.GetType(), name) != null; }

		internal static object Call(MonoBehaviour b, string name, object arg, bool passArg, out bool found)
		{
			MethodInfo m = Find(b.GetType(), name);
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { passArg && arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// A Unity message (Awake, OnEnable, OnTriggerEnter...): an IEnumerator-returning one runs as a coroutine.
		internal static bool SendTo(MonoBehaviour b, string name, object arg, bool passArg)
		{
			if (b == null || b.destroyed) return false;
			object result = Call(b, name, arg, passArg, out bool found);
			if (result is IEnumerator routine) StartCoroutine(b, routine, name);
			return found;
		}

		static void Message(Component c, string name)
		{
			if (c is MonoBehaviour b) SendTo(b, name, null, false);
		}

		internal static void MessageAll(string name, object arg)
		{
			foreach (Component c in liveComponents.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && b.gameObject.liveActive && HasMethod(b, name)) SendTo(b, name, arg, true);
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeState { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && i.method == method);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeState i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.time) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (i.owner.destroyed || (i.repeat > 0 && !i.owner.isActiveAndEnabled)) continue;
				Call(i.owner, i.method, null, false, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---------- coroutines ----------

		internal class CoroutineState
		{
			public MonoBehaviour owner;
			public string methodName;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitFor;
			public float until;
			public int yieldFrame;
			public bool done;
			public Coroutine handle;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy && !owner.gameObject.pending)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			CoroutineState s = new CoroutineState { owner = owner, methodName = methodName };
			s.handle = new Coroutine(s);
			s.stack.Push(routine);
			coroutines.Add(s);
			Step(s);
			return s.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<CoroutineState, bool> match)
		{
			if (owner == null) return;
			foreach (CoroutineState s in coroutines.Where(s => s.owner == owner && match(s)).ToArray())
			{
				s.done = true;
				coroutines.Remove(s);
			}
		}

		// Runs the routine until its next yield; records what it waits for.
		static void Step(CoroutineState s)
		{
			while (!s.done)
			{
				IEnumerator top = s.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; s.stack.Clear(); }
				if (!more)
				{
					if (s.stack.Count > 0) s.stack.Pop();
					if (s.stack.Count == 0) { Finish(s); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { s.stack.Push(nested); continue; }
				s.waitFor = y;
				s.yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) s.until = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(CoroutineState s)
		{
			s.done = true;
			coroutines.Remove(s);
		}

		static bool Ready(CoroutineState s, string phase)
		{
			object y = s.waitFor;
			// WaitForEndOfFrame resumes in the "end" pass right after LateUpdate; there is no
			// rendering step, unlike Unity, which resumes it after the frame is drawn.
			if (y is WaitForEndOfFrame) return phase == "end";
			if (y is WaitForFixedUpdate) return phase == "fixed";
			if (phase != "update") return false;
			if (y is WaitForSeconds) return Time.time >= s.until;
			if (y is CustomYieldInstruction c) return !c.keepWaiting;
			if (y is AsyncOperation a) return a.isDone;
			if (y is Coroutine co) return co.state == null || co.state.done;
			return true;
		}

		static void RunCoroutines(string phase, int frame)
		{
			foreach (CoroutineState s in coroutines.ToArray())
			{
				if (s.done || s.owner.destroyed || (phase != "end" && s.yieldFrame >= frame)) continue;
				if (Ready(s, phase)) Step(s);
			}
		}

		// ---------- the frame ----------

		internal static void Frame()
		{
			SceneManager.ProcessPending();
			Time.Advance();
			foreach (Component c in liveComponents.ToArray())
				if (c is MonoBehaviour b && !b.started && b.isActiveAndEnabled && !b.destroyed && b.enabledLive && !Doomed(b))
				{
					b.started = true;
					SendTo(b, "Start", null, false);
				}
			// FixedUpdate and its coroutines run exactly once per frame here while time runs,
			// unlike Unity, which runs as many fixed steps as the elapsed time holds, possibly
			// none.
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				RunCoroutines("fixed", Time.frameCount);
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines("update", Time.frameCount);
			Broadcast("LateUpdate");
			RunCoroutines("end", Time.frameCount);
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		static void Broadcast(string name)
		{
			foreach (Component c in liveComponents.ToArray())
				if (c is MonoBehaviour b && b.started && b.enabledLive && !b.destroyed && HasMethod(b, name)) SendTo(b, name, null, false);
		}
	}
}
