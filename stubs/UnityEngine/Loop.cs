// A stand-in for the Unity engine: the scene and its frame loop, the stand-in's own part. The host
// (a test or the example) builds the scene, sets the player's input and runs frames here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Loop
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<Object> destroyed = new HashSet<Object>();
        internal static double now;

        /// <summary>Keeps the object and its children out of the scene: not looped, not found.
        /// Its copies join the scene.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            prefab.prefab = true;
            return prefab;
        }

        /// <summary>Empties the scene, the clock and the input for the next scene.</summary>
        public static void Clear()
        {
            objects.Clear();
            invokes.Clear();
            destroyed.Clear();
            now = 0;
            Input.mousePosition = default;
            Input.axes.Clear();
            Input.EndFrame();
        }

        public static void Run(float seconds, float frameLength = 0.02f)
        {
            for (int i = (int)System.Math.Round(seconds / frameLength); i > 0; i--) Frame(frameLength);
        }

        public static void Frame(float length = 0.02f)
        {
            now += length;
            List<MonoBehaviour> behaviours = Scene().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(Live).Where(b => !b.started).ToList())
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in behaviours) if (Live(b)) b.Call("Update");
            foreach (MonoBehaviour b in behaviours) if (Live(b)) b.Call("LateUpdate");
            foreach (Invocation i in invokes.ToList())
            {
                while (invokes.Contains(i) && i.due <= now + 1e-6)
                {
                    if (i.rate < 0) invokes.Remove(i);
                    i.due += i.rate;
                    i.target.Call(i.method);
                }
            }
            foreach (Object o in destroyed.ToList())
            {
                if (o is GameObject g) Remove(g);
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyed.Clear();
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy && objects.Contains(b.gameObject);
        }

        static void Remove(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
            g.transform.Attach(null);
            objects.Remove(g);
            invokes.RemoveAll(i => i.target.gameObject == g);
        }

        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(g =>
            {
                Transform root = g.transform;
                while (root.parent != null) root = root.parent;
                return !root.gameObject.prefab;
            });
        }

        /// <summary>Runs Awake once on each behaviour of an active object in the scene.</summary>
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy || !Scene().Contains(g)) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }
    }
}
