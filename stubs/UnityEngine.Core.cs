// Stand-in for the Unity engine (UnityEngine): its objects, components and player loop, plain and
// only as far as this project's scripts, the example and the tests call them. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Destroys at once, while Unity's Object.Destroy takes effect only after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.Destroy(obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.Objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            foreach (var behaviour in Subtree().SelectMany(o => o.components.ToList()).OfType<Behaviour>())
            {
                PlayerLoop.Refresh(behaviour);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                PlayerLoop.Refresh(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Subtree().SelectMany(o => o.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> Subtree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Subtree()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, live, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                PlayerLoop.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", gameObject.name));
                return null;
            }
            var coroutine = new Coroutine { owner = this, routine = routine };
            PlayerLoop.Coroutines.Add(coroutine);
            PlayerLoop.Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.Coroutines.Where(c => c.owner == this).ToList().ForEach(c => c.done = true);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Neither Awake nor OnEnable is sent to the new asset, unlike Unity, which sends both
            // on creation.
            return (T)Activator.CreateInstance(typeof(T));
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The engine's part: the scene's objects and the frames. RunFrame is what the engine does once a
    /// frame; Reset starts a fresh app with an empty scene, saves and SDK state (for tests).
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.now += seconds;
            Time.frameCount++;
            var calls = later.ToList();
            later.Clear();
            foreach (var call in calls)
            {
                Guard(call);
            }
            var behaviours = Live().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            behaviours.Where(b => b.live).ToList().ForEach(b => Send(b, "Update"));
            foreach (var coroutine in Coroutines.ToList())
            {
                // Any yielded object other than WaitForSeconds and WaitForEndOfFrame, a yielded
                // Coroutine included, waits just one frame here; Unity waits for a yielded
                // Coroutine to finish.
                if (!(coroutine.wait is WaitForEndOfFrame) && coroutine.frame < Time.frameCount && Time.now >= coroutine.until)
                {
                    Step(coroutine);
                }
            }
            GUI.BeginFrame();
            // OnGUI runs once a frame here, while Unity calls it at least for layout and repaint
            // and again for each input event.
            Live().ToList().ForEach(b => Send(b, "OnGUI"));
            GUI.EndFrame();
            Coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList().ForEach(Step);
            Coroutines.RemoveAll(c => c.done);
        }

        public static void Reset()
        {
            foreach (var obj in Objects)
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
            }
            Objects.Clear();
            Coroutines.Clear();
            later.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            Application.Reset();
            GUI.BeginFrame();
            GUI.EndFrame();
            Social.Active = null;
            PlayGamesPlatform.Reset();
            Advertisement.Reset();
            RewardBasedVideoAd.Reset();
            UnityPurchasing.Reset();
        }

        /// <summary>
        /// Runs an SDK's answer at the start of the next frame, as an answer from outside comes later.
        /// </summary>
        internal static void Later(Action call)
        {
            later.Add(call);
        }

        static IEnumerable<Behaviour> Live()
        {
            return Objects.ToList().SelectMany(o => o.components.ToList()).OfType<Behaviour>().Where(b => b.live);
        }

        internal static void Refresh(Behaviour behaviour)
        {
            if (!behaviour.destroyed && !behaviour.awake && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awake = true;
                // OnValidate is sent before every first Awake, while Unity calls it only in the
                // Editor, on load or after an Inspector change.
                Send(behaviour, "OnValidate");
                Send(behaviour, "Awake");
            }
            bool live = !behaviour.destroyed && behaviour.awake && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (live != behaviour.live)
            {
                behaviour.live = live;
                Send(behaviour, live ? "OnEnable" : "OnDisable");
            }
            if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                Coroutines.Where(c => c.owner == behaviour).ToList().ForEach(c => c.done = true);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var gameObject = obj as GameObject;
            var destroyed = gameObject != null ? gameObject.Subtree().SelectMany(o => o.components).ToList() : new List<Component> { obj as Component };
            if (gameObject != null)
            {
                gameObject.transform.parent = null;
                gameObject.Subtree().ToList().ForEach(o => { o.destroyed = true; Objects.Remove(o); });
            }
            obj.destroyed = true;
            foreach (var component in destroyed.Where(c => c != null))
            {
                component.destroyed = true;
                if (component is Behaviour behaviour)
                {
                    Refresh(behaviour);
                    if (behaviour.awake)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                }
                component.gameObject.components.Remove(component);
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            if (coroutine.done)
            {
                return;
            }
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
                Debug.LogException(e);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.frame = Time.frameCount;
            coroutine.until = coroutine.wait is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        static void Send(Behaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                Guard(() => method.Invoke(behaviour, null));
            }
        }

        // As in Unity, an exception in one script is logged and the loop goes on.
        static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
