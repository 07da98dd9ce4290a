// Stand-in of the Unity engine (its player loop and scene loading): not Unity, only what the game's scripts need to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingScene;
		internal static int suspended;
		internal static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>
		/// Each frame advances the clock by this fixed 0.02 s times timeScale, so one second of
		/// game time is always 50 frames at scale 1. Unity instead advances by the real time each
		/// frame took.
		/// </summary>
		internal const float frameStep = 0.02f;
		internal static double time;
		internal static float timeScale = 1;
		internal static int frameCount;
		internal static bool inFixedUpdate;
		static double fixedTime;

		static readonly Dictionary<(Type, string), Func<MonoBehaviour, object>> messages = new Dictionary<(Type, string), Func<MonoBehaviour, object>>();

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			for (; type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				if (method != null) return method;
			}
			return null;
		}

		static void Call(MonoBehaviour behaviour, string message)
		{
			Type type = behaviour.GetType();
			if (!messages.TryGetValue((type, message), out Func<MonoBehaviour, object> call))
			{
				MethodInfo method = FindMethod(type, message, 0);
				if (method != null)
				{
					ParameterExpression target = Expression.Parameter(typeof(MonoBehaviour));
					Expression body = Expression.Call(Expression.Convert(target, method.DeclaringType), method);
					body = method.ReturnType == typeof(void) ? Expression.Block(body, Expression.Constant(null)) : Expression.Convert(body, typeof(object));
					call = Expression.Lambda<Func<MonoBehaviour, object>>(body, target).Compile();
				}
				messages[(type, message)] = call;
			}
			if (call == null) return;
			try
			{
				if (call(behaviour) is IEnumerator routine) behaviour.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				LogException(e);
			}
		}

		static void LogException(Exception e)
		{
			Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (suspended > 0 || behaviour.destroyed || !behaviour.gameObject.activeInHierarchy) return;
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.live && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.live = true;
				Call(behaviour, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour behaviour)
		{
			if (!behaviour.live) return;
			behaviour.live = false;
			Call(behaviour, "OnDisable");
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive || suspended > 0) return;
			foreach (GameObject child in go.Tree(false).ToList())
				foreach (MonoBehaviour behaviour in child.components.OfType<MonoBehaviour>().ToList())
				{
					if (now) Wake(behaviour);
					else Sleep(behaviour);
				}
		}

		internal static void EnabledChanged(MonoBehaviour behaviour)
		{
			if (suspended > 0 || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy) return;
			if (behaviour.enabled) Wake(behaviour);
			else Sleep(behaviour);
		}

		internal static void WakeAll(IEnumerable<GameObject> tree)
		{
			foreach (GameObject go in tree.ToList())
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
					Wake(behaviour);
		}

		internal static IEnumerable<Component> Find(Type type)
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		internal static void Step(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.routine.MoveNext())
				{
					coroutine.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				coroutine.done = true;
				LogException(e);
				return;
			}
			coroutine.frame = frameCount;
			coroutine.waiting = coroutine.routine.Current;
			if (coroutine.waiting is WaitForSeconds wait) coroutine.resumeAt = time + wait.seconds;
			else if (coroutine.waiting is IEnumerator nested) coroutine.waiting = coroutine.owner.StartCoroutine(nested);
		}

		static bool Alive(Coroutine coroutine)
		{
			if (!coroutine.done && (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)) coroutine.done = true;
			return !coroutine.done;
		}

		static void Each(string message, Func<MonoBehaviour, bool> when)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray())
				if (behaviour.live && !behaviour.destroyed && when(behaviour)) Call(behaviour, message);
		}

		/// <summary>
		/// A frame here runs Start, FixedUpdate, Update, coroutines and end-of-frame work only.
		/// Unlike Unity's loop, it calls no LateUpdate and has no physics step, so it raises no
		/// trigger or collision messages itself.
		/// </summary>
		internal static void Frame()
		{
			frameCount++;
			time += frameStep * timeScale;
			keysDown = keysPressed;
			keysPressed = new HashSet<KeyCode>();
			Each("Start", b => !b.started && (b.started = true));
			fixedTime += frameStep * timeScale;
			while (timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				inFixedUpdate = true;
				Each("FixedUpdate", b => b.started);
				inFixedUpdate = false;
			}
			Each("Update", b => b.started);
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!Alive(coroutine) || coroutine.frame >= frameCount || coroutine.waiting is WaitForEndOfFrame) continue;
				if (coroutine.waiting is WaitForSeconds && time < coroutine.resumeAt - 1e-6) continue;
				if (coroutine.waiting is Coroutine inner && !inner.done) continue;
				Step(coroutine);
			}
			EndOfFrame();
			keysDown.Clear();
		}

		internal static void EndOfFrame()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
				if (coroutine.waiting is WaitForEndOfFrame && Alive(coroutine)) Step(coroutine);
			while (pendingDestroy.Count > 0)
			{
				List<Object> list = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object obj in list) DestroyNow(obj);
			}
			coroutines.RemoveAll(c => !Alive(c));
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				Load(scene);
			}
		}

		static void Ending(MonoBehaviour behaviour)
		{
			Sleep(behaviour);
			if (behaviour.awoken) Call(behaviour, "OnDestroy");
			behaviour.destroyed = true;
			behaviours.Remove(behaviour);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.Tree(false).ToList();
				foreach (GameObject part in tree)
					foreach (Component component in part.components.ToList())
					{
						if (component is MonoBehaviour behaviour) Ending(behaviour);
						component.destroyed = true;
					}
				foreach (GameObject part in tree)
				{
					part.destroyed = true;
					objects.Remove(part);
				}
				go.transform.Detach();
			}
			else if (obj is Component component && !(component is Transform))
			{
				if (component is MonoBehaviour behaviour) Ending(behaviour);
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}

		internal static void Load(string scene)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			// By this point the current scene is already torn down, so a name with no registered
			// scene leaves nothing loaded. Unity instead logs an error and keeps the current
			// scene.
			if (!scenes.ContainsKey(scene))
			{
				Debug.Log("Scene '" + scene + "' couldn't be loaded: the host registered no such scene");
				return;
			}
			suspended++;
			try
			{
				scenes[scene]();
			}
			finally
			{
				suspended--;
			}
			WakeAll(objects);
		}
	}

	/// <summary>The host's side of the stand-in: scenes, the frame loop, key presses and what is on screen.</summary>
	public static class Host
	{
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		/// <summary>Starts the program anew on this scene: the clock, the time scale and the keys start over.</summary>
		public static void LoadScene(string name)
		{
			Engine.time = 0;
			Engine.frameCount = 0;
			Engine.timeScale = 1;
			Engine.keysPressed.Clear();
			Engine.pendingScene = null;
			Engine.Load(name);
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Engine.frameStep); i > 0; i--) Engine.Frame();
		}

		/// <summary>Ends the frame in which a tap or a contact was delivered: end-of-frame waits, destroys and scene loads.</summary>
		public static void EndOfFrame()
		{
			Engine.EndOfFrame();
		}

		public static void PressKey(KeyCode key)
		{
			Engine.keysPressed.Add(key);
		}

		/// <summary>What is on screen: every active, enabled Text with its text, and each Image that shows a fill below full; a thing scaled to nothing is not seen.</summary>
		public static IEnumerable<string> ScreenText()
		{
			foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy).ToList())
			{
				Vector3 scale = go.transform.lossyScale;
				if (scale.x == 0 || scale.y == 0 || scale.z == 0) continue;
				string name = (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name + ": ";
				foreach (Component component in go.components)
				{
					if (component is UI.Text text && text.enabled) yield return name + text.text;
					if (component is UI.Image image && image.enabled && image.fillAmount < 1) yield return name + Mathf.RoundToInt(image.fillAmount * 100) + "%";
				}
			}
		}
	}
}
