// Stands in for the Unity engine, which cannot run here: the objects, components and services that
// src/ calls, doing their work plainly (no physics, rendering, NavMesh or scene files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == tells a destroyed object from a live one; identity stays as it is
    /// <summary>
    /// Object.Destroy here marks the object at once, so `if (obj)` and `==` with null turn false on
    /// the very next line. Unity defers the destruction until after the current Update loop.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Destroyed => destroyed;

        static bool Alive(Object o) => !(o is null) && !o.Destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object o) => o.destroyed = true;

        public static T FindObjectOfType<T>() => Host.Live<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy's components are shallow copies made with MemberwiseClone, so their fields
            // still point at the objects the original's fields point at. Unity's Instantiate
            // remaps references that lie inside the cloned hierarchy to the clone.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var c in original.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Add(c);
            return c;
        }

        internal void Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A tag that was never defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Host.scene.FirstOrDefault(g => g.activeSelf && !g.Destroyed && g.tag == tag);

        /// <summary>Calls the named method, public or private, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                var method = b.GetType().GetMethod(methodName, Host.Any);
                method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Destroyed => destroyed || gameObject.Destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // There is no hierarchy here, so an object's children are the object itself.
        public T GetComponentInChildren<T>() => GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // Without a parent, local values are the world ones.
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) =>
            rotation = Quaternion.Multiply(rotation, Quaternion.Euler(xAngle, yAngle, zAngle));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the coroutine at once up to its first yield; the host resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Host.Routine { owner = this, body = routine };
            Host.routines.Add(r);
            Host.Resume(r);
        }

        public void StopAllCoroutines() => Host.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CharacterController : Collider { }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    // No animation is played here (there is no renderer), so the calls are only taken.
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    // There is no sound device: a clip played is recorded in Host.Played and printed.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Host.Played.Add(clip);
            Console.WriteLine($"{gameObject.name} plays {clip.name}");
        }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.HasQuit = true;
            Console.WriteLine("Application quit");
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for the run, while Unity's PlayerPrefs are saved between
        /// sessions.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { W, A, S, D }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // No scene files exist: loading one clears the current objects and records its build index.
    public static class SceneManager
    {
        /// <summary>
        /// Loading happens at once here: the old objects are gone before LoadScene returns. Unity
        /// loads the scene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in Host.scene) g.destroyed = true;
            Host.scene.Clear();
            Host.routines.Clear();
            Host.LoadedScene = sceneBuildIndex;
            Console.WriteLine($"Scene {sceneBuildIndex} loaded");
        }
    }
}

namespace UnityEngine.AI
{
    // There is no NavMesh here: the agent walks straight at its destination.
    public class NavMeshAgent : Behaviour
    {
        public float speed, stoppingDistance;
        public bool updateRotation = true, updatePosition = true, isStopped;
        public Vector3 velocity { get; private set; }
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Move(float deltaTime)
        {
            velocity = new Vector3();
            if (!enabled || isStopped || destination == null) return;
            var toTarget = destination.Value - transform.position;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance) return;
            // Velocity jumps straight to full speed, while Unity's agent speeds up by its
            // acceleration setting.
            velocity = toTarget.normalized * speed;
            if (updatePosition)
                transform.position += toTarget.normalized * Mathf.Min(speed * deltaTime, distance - stoppingDistance);
        }
    }
}
