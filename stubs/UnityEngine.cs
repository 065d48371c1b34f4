// Stand-in for the Unity engine (UnityEngine): no engine can be had here. It holds only the members that
// the game's scripts call, plain, and EngineHost, the host's frame and scene loaders that Unity's player
// would run. Nothing is drawn and no sound is played: clips and sprites are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static readonly List<(Object target, float time)> delayedDestroys = new List<(Object, float)>();

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed && (!(obj is Component c) || c.gameObject);

        /// <summary>
        /// Only a GameObject can be copied here, and rotation is ignored. A component passed in,
        /// which Unity would copy along with its object, makes Clone fail.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Clone(original as GameObject);
            copy.transform.position = position;
            if (copy.activeInHierarchy) copy.Activate(true);
            return copy as T;
        }

        static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // Components are copied shallowly, so references to objects in the copied
                // hierarchy and to lists still point at the original's. Unity repoints such
                // references to the copy.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = Clone(child.gameObject).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }

        /// <summary>
        /// Destruction is immediate and sends no OnDisable or OnDestroy, while Unity waits for the
        /// frame's end and sends both. A destroyed component also stays in its object's list.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                delayedDestroys.Add((obj, Time.time + t));
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.scene.Remove(gameObject);
                foreach (var child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
            }
        }

        internal static void DestroyDue()
        {
            foreach (var due in delayedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                delayedDestroys.Remove(due);
                if (due.target) Destroy(due.target);
            }
        }

        internal static void DestroyScene()
        {
            delayedDestroys.Clear();
            foreach (var gameObject in GameObject.scene.ToArray()) gameObject.destroyed = true;
            GameObject.scene.Clear();
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Activation sends no OnEnable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy) Activate(value);
        }

        // Unity's messages to this object and its active children: Awake on first activation, OnDisable when deactivated.
        internal void Activate(bool value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!value) behaviour.Send("OnDisable");
                else if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).ToArray()) child.gameObject.Activate(value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour && activeInHierarchy) Activate(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A message with no receiver does nothing here, while Unity's default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Calls the method of that name, public or not, as Unity sends its messages.
        internal void Send(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            var arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        /// <summary>
        /// Does nothing here, while Unity stops the routine.
        /// </summary>
        public void StopCoroutine(System.Collections.IEnumerator routine) { }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Reading a key with the other type's getter throws InvalidCastException here, while Unity
        /// returns the default.
        /// </summary>
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? (int)v : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) ? (float)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Nothing is written to disk, so stored values last only for this run.
        /// </summary>
        public static void Save() { }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime scaled, not the measured time Unity uses.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float unscaledDeltaTime => fixedDeltaTime;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        internal static KeyCode[] pressed = new KeyCode[0];
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static bool runInBackground;
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    // Stands in for Google Play Games behind Unity's Social: keeps each leaderboard's best score and each achievement's progress.
    public static class Social
    {
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out var best) || score > best)
            {
                scores[board] = score;
                Debug.Log("Leaderboard " + board + ": " + score);
            }
            // The callback always gets true here.
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!Social.progress.TryGetValue(achievementID, out var had) || had != progress)
            {
                Social.progress[achievementID] = progress;
                Debug.Log("Achievement " + achievementID + ": " + progress);
            }
            callback(true);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying = true;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Debug.Log("Sound " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    // The host's part of Unity's player: scene loaders by name, and the frame.
    public static class EngineHost
    {
        internal static readonly Dictionary<string, Action> sceneLoaders = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action load) => sceneLoaders[name] = load;

        /// <summary>
        /// FixedUpdate runs exactly once per frame, and not at all at time scale 0. Unity runs it
        /// as many times as elapsed time calls for.
        /// </summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.pressed = keys;
            StartPending();
            if (Time.timeScale > 0)
            {
                foreach (var behaviour in Running()) behaviour.Send("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            foreach (var behaviour in Running()) behaviour.Send("Update");
            Time.time += Time.deltaTime;
            Object.DestroyDue();
            Input.pressed = new KeyCode[0];
        }

        // Start before a behaviour's first Update: a loaded scene's all at once, before anything can press its buttons.
        internal static void StartPending()
        {
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
        }

        // The active, enabled behaviours, each checked again when its turn comes (a scene load takes them away).
        static IEnumerable<MonoBehaviour> Running() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
    }
}
