// Stands in for the Unity engine's player loop, which cannot run here: the host's part that loads
// a scene, sets inspector values, steps frames with input, and shows what a device would.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>The build index last loaded, or null before any load.</summary>
        public static int? LoadedScene { get; internal set; }
        public static bool HasQuit { get; internal set; }
        public static readonly List<AudioClip> Played = new List<AudioClip>();

        /// <summary>Sets an inspector value, private too, as the scene loader does.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, Any).SetValue(target, value);

        /// <summary>An object kept out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        // Input for the next frame: axes and key presses last that frame, a button stays held until let go.
        public static void Axis(string axisName, float value) => Input.axes[axisName] = value;
        public static void Press(KeyCode key) => Input.keysDown.Add(key);
        public static void Hold(int button, bool held)
        {
            if (held) Input.buttons.Add(button);
            else Input.buttons.Remove(button);
        }

        /// <summary>
        /// One frame: Awake, then Start, once for each new component, Update on the enabled ones,
        /// the agents' moves, the coroutines that are due, and then the destroyed objects go.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.enabled && b.started)) Call(b, "Update");
            foreach (var agent in Live<AI.NavMeshAgent>()) agent.Move(deltaTime);
            routines.RemoveAll(r => r.owner.Destroyed || !r.owner.gameObject.activeSelf);
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && Time.time >= r.until) Resume(r);
            scene.RemoveAll(g => g.Destroyed);
            Input.axes.Clear();
            Input.keysDown.Clear();
        }

        internal static IEnumerable<T> Live<T>() =>
            scene.ToArray().Where(g => g.activeSelf && !g.Destroyed).SelectMany(g => g.components.OfType<T>().ToArray());

        static void Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method, Any, null, new System.Type[0], null)?.Invoke(b, null);

        internal static void Resume(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }
}
