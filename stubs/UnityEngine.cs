// Stand-in for the Unity engine's scripting types (UnityEngine), which can't be had here. Only the
// members that the game's scripts and the example call are here; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Object does not overload == here, so a destroyed object or component still differs from
    /// null. In Unity it compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here; a Component throws InvalidCastException. Unity
            // clones the component's object and returns the copy of the component.
            GameObject copy = ((GameObject)original).Copy(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken();
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj != null)
            {
                Engine.destroys.Add((obj, Time.time + t));
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                Engine.Awaken();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// No Awake is sent here, unlike Unity, which calls it at once on an active object. Here it
        /// waits for the next Engine.Awaken.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindWithTag(string tag) => Engine.Active.FirstOrDefault(o => o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        internal GameObject Copy(string copyName)
        {
            GameObject copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localAngle = transform.localAngle;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                copy.components.Add(component.CopyFor(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(child.gameObject.name).transform.Attach(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyFor(GameObject owner)
        {
            // Field values are copied as they are, so references still point at the original's
            // objects. Unity redirects references within a cloned hierarchy to the clones.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.Later(this, methodName, time);

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        float angle => localAngle + (parent == null ? 0 : parent.angle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.Turn(Vector3.Scale(localPosition, parent.localScale));
            set
            {
                Vector3 local = parent == null ? value : parent.Turn(value - parent.position, -1);
                localPosition = parent == null ? local : new Vector3(local.x / parent.localScale.x, local.y / parent.localScale.y, local.z / parent.localScale.z);
            }
        }

        public Quaternion rotation
        {
            get => new Quaternion { z = angle };
            set => localAngle = value.z - (parent == null ? 0 : parent.angle);
        }

        /// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keptPosition = position;
                float keptAngle = angle;
                Attach(value);
                position = keptPosition;
                rotation = new Quaternion { z = keptAngle };
            }
        }

        public Vector3 right => Turn(new Vector3(1, 0, 0));

        public void Translate(Vector3 translation) => position += Turn(translation);

        public void Rotate(Vector3 eulers) => localAngle += eulers.z;

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        Vector3 Turn(Vector3 v, int sign = 1)
        {
            double a = sign * angle * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>A rotation; the game is 2D, so only its angle about z, in degrees, is kept.</summary>
    public struct Quaternion
    {
        internal float z;

        public Vector3 eulerAngles => new Vector3(0, 0, z);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1;

        public float rotation
        {
            get => transform.rotation.z;
            set => transform.rotation = new Quaternion { z = value };
        }

        public void AddForce(Vector2 force)
        {
            if (!isKinematic)
            {
                velocity += force * (Time.fixedDeltaTime / mass);
            }
        }

        /// <summary>
        /// The angle is set at once here. Unity applies MoveRotation during the next physics step.
        /// </summary>
        public void MoveRotation(float angle) => rotation = angle;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    /// <summary>Plays no frames: it keeps the name of the clip played last.</summary>
    public class Animation : Behaviour
    {
        internal string played;

        /// <summary>
        /// This always returns true here. Unity returns false when the object has no clip of that
        /// name.
        /// </summary>
        public bool Play(string animation)
        {
            played = animation;
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>While enabled, a source plays its clip as music; PlayOneShot prints the sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's enabled flag is ignored here. Unity's Camera.main takes the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Active.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Time
    {
        public static float time => (float)Engine.clock;
        /// <summary>
        /// Inside FixedUpdate, Unity's deltaTime returns fixedDeltaTime; here it keeps the frame's
        /// value.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 acceleration { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The width is fixed at 1920 here, whatever the screen.
        /// </summary>
        public static int width { get; internal set; } = 1920;
    }

    /// <summary>Keeps the ints in memory for the run; a missing key reads 0.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// The address is only printed here, never opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
