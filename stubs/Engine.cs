// Stand-in for the Unity engine's player loop and scene manager, which can't be had here. It
// keeps the loaded scene, calls the behaviours' messages frame by frame, runs Invoke, coroutines,
// delayed Destroy and a plain 2D physics step, and passes on the button presses and contacts that
// the host program reports. There is no gravity and no collision solving.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 60;

        internal static double clock;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        internal static Scene active;
        internal static string pendingScene;
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, float due)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static Dictionary<FieldInfo, object> statics;
        static bool loading;
        static int frame;
        static double fixedClock;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float due;
            public int frame;
        }

        public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy).ToList();

        /// <summary>An object of the loaded scene by name, the active one first.</summary>
        public static GameObject Find(string name) => objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Replaces the loaded scene at once: its objects, invokes, coroutines and contacts go.</summary>
        public static void Load(string name)
        {
            Clear();
            active = new Scene(name, scenes[name].index);
            loading = true;
            scenes[name].build();
            loading = false;
            Awaken();
        }

        /// <summary>Takes a template out of the scene, as a prefab asset is.</summary>
        public static GameObject Asset(GameObject template)
        {
            template.inScene = false;
            objects.Remove(template);
            return template;
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            // deltaTime is always a sixtieth of a second times timeScale here. Unity's follows the
            // real frame time.
            Time.deltaTime = Time.timeScale / FramesPerSecond;
            clock += Time.deltaTime;
            StartAll();
            for (fixedClock += Time.deltaTime; fixedClock >= Time.fixedDeltaTime - 1e-6; fixedClock -= Time.fixedDeltaTime)
            {
                Each("FixedUpdate");
                Step();
            }
            Each("Update");
            foreach (var call in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(call);
                if (call.owner.gameObject.inScene)
                {
                    Call(call.owner, call.method);
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.gameObject.inScene || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.due <= Time.time && routine.frame < frame)
                {
                    Advance(routine);
                }
            }
            Each("LateUpdate");
            foreach (var gone in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(gone);
                Remove(gone.target);
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        /// <summary>A button press: the public method of the first active behaviour that has it.</summary>
        public static void Press(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.gameObject.activeInHierarchy))
            {
                MethodInfo handler = behaviour.GetType().GetMethod(method, Type.EmptyTypes);
                if (handler != null)
                {
                    Call(behaviour, handler);
                    return;
                }
            }
            Console.WriteLine("No active behaviour has " + method);
        }

        /// <summary>Two objects begin touching: trigger or collision enter, to both sides.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            if (contacts.Any(c => c.a == a && c.b == b || c.a == b && c.b == a))
            {
                return;
            }
            contacts.Add((a, b));
            if (Trigger(a, b))
            {
                Tell(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                Tell(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
            else
            {
                Touching(a, b, "OnCollisionEnter2D");
            }
        }

        public static void Part(GameObject a, GameObject b)
        {
            // When either object is a trigger, parting sends nothing here. Unity calls
            // OnTriggerExit2D on both.
            if (contacts.RemoveAll(c => c.a == a && c.b == b || c.a == b && c.b == a) > 0 && !Trigger(a, b))
            {
                Touching(a, b, "OnCollisionExit2D");
            }
        }

        /// <summary>A new run of the game: no scene, time 0, no saved ints, the scripts' statics as first loaded.</summary>
        public static void Restart(Assembly scripts)
        {
            Clear();
            active = new Scene();
            scenes.Clear();
            clock = fixedClock = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.acceleration = new Vector3();
            Application.platform = RuntimePlatform.LinuxPlayer;
            PlayerPrefs.ints.Clear();
            Advertisements.Advertisement.shown = 0;
            Purchasing.UnityPurchasing.approve = false;
            if (statics == null)
            {
                var fields = scripts.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)))
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly);
                statics = fields.ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var (field, value) in statics)
            {
                field.SetValue(null, value);
            }
        }

        static void Clear()
        {
            pendingScene = null;
            objects.ForEach(o => o.inScene = false);
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            contacts.Clear();
        }

        internal static void Add(GameObject created)
        {
            created.inScene = true;
            objects.Add(created);
        }

        /// <summary>Awake, once, for each behaviour whose object is active in the loaded scene.</summary>
        internal static void Awaken()
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken && b.gameObject.inScene && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                // Only Awake is sent here. OnEnable, which Unity calls after Awake and on each
                // activation, is never sent, nor is OnDisable.
                Send(behaviour, "Awake");
            }
        }

        internal static void Later(MonoBehaviour owner, string methodName, float delay)
        {
            MethodInfo method = Method(owner.GetType(), methodName);
            if (method == null)
            {
                Console.WriteLine("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add((owner, method, Time.time + delay));
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps) => Advance(new Routine { owner = owner, steps = steps });

        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (routine.steps.MoveNext())
            {
                routine.due = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
                routine.frame = frame;
                routines.Add(routine);
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy;

        /// <summary>Start, once, before anything else of each live behaviour; those that a Start wakes get theirs too.</summary>
        static void StartAll()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    again |= StartOnce(behaviour);
                }
            }
        }

        static bool StartOnce(MonoBehaviour behaviour)
        {
            if (behaviour.started || !Live(behaviour))
            {
                return false;
            }
            behaviour.started = true;
            Send(behaviour, "Start");
            return true;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(Live))
            {
                StartOnce(behaviour);
                Send(behaviour, message);
            }
        }

        /// <summary>Moves each body that is not kinematic by its velocity, then tells the lasting collisions.</summary>
        static void Step()
        {
            // A kinematic body stays put here. Unity still moves a kinematic Rigidbody2D by its
            // velocity.
            foreach (Rigidbody2D body in Active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic))
            {
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            // Only collisions get a Stay message here. Unity also sends OnTriggerStay2D while
            // objects overlap a trigger.
            foreach (var (a, b) in contacts.ToList().Where(c => c.a.activeInHierarchy && c.b.activeInHierarchy && !Trigger(c.a, c.b)))
            {
                Touching(a, b, "OnCollisionStay2D");
            }
        }

        static bool Trigger(GameObject a, GameObject b) =>
            (a.GetComponent<Collider2D>()?.isTrigger ?? false) || (b.GetComponent<Collider2D>()?.isTrigger ?? false);

        static void Touching(GameObject a, GameObject b, string message)
        {
            Tell(a, message, new Collision2D(b));
            Tell(b, message, new Collision2D(a));
        }

        static void Tell(GameObject to, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in to.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        /// <summary>
        /// Destroying sends no OnDestroy here, unlike Unity.
        /// </summary>
        static void Remove(Object target)
        {
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gone = (GameObject)target;
            gone.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            gone.transform.Attach(null);
            gone.inScene = false;
            objects.Remove(gone);
            contacts.RemoveAll(c => c.a == gone || c.b == gone);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method;
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = Method(behaviour.GetType(), message);
            if (method != null)
            {
                Call(behaviour, method, arguments);
            }
        }

        /// <summary>As in Unity, an exception in a script is printed and the game goes on.</summary>
        static void Call(MonoBehaviour behaviour, MethodInfo method, params object[] arguments)
        {
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>
    /// LoadSceneAsync returns nothing here. Unity's returns an AsyncOperation that the caller can
    /// watch.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.active;

        /// <summary>The scene is replaced at the end of the current frame.</summary>
        public static void LoadSceneAsync(string sceneName) => Engine.pendingScene = sceneName;
    }
}
