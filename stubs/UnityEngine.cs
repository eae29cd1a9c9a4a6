// Stand-in for Unity's engine (UnityEngine.dll), which can't run here: a plain stand-in with only the
// members that the scripts, the example, Gun and the iTween replacement call. Engine.cs holds its frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        // As in Unity, an object that is destroyed counts as false.
        public static implicit operator bool(Object o) => o != null && o.alive;

        /// <summary>
        /// Unlike Unity, which clones the whole hierarchy, this copies only the object's own
        /// components, not its children, and the copy has no parent.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                copy.Add(c.Clone());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Components<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, this calls no OnEnable or OnDisable, and the Awake of a newly active
        /// script waits for the next Engine.Frame instead of running at once.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (var child in Engine.objects.Where(o => o.transform.parent == transform).ToList())
            {
                child.SetActiveRecursively(state);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, new[] { value }, true);
        }

        /// <summary>
        /// Only exact names match here; Unity's Find also takes a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: unlike Unity, moving a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime => Engine.step * timeScale;
    }

    /// <summary>
    /// Holds only ints, kept in memory until the program ends; Unity also stores floats and strings
    /// and saves them to disk.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.level;
        public static string loadedLevelName => Engine.levelName;

        // Unity loads a scene at the end of the frame; so does Engine.Frame.
        public static void LoadLevel(int index)
        {
            Engine.pending = index;
        }

        public static void LoadLevel(string name)
        {
            Engine.pending = name;
        }

        public static void LoadLevelAsync(int index)
        {
            Engine.pending = index;
        }

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Debug.Log("[url] " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
            Debug.Log("[quit]");
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws here, where Unity logs "Null".
        /// </summary>
        public static void Log(object message)
        {
            Engine.log.Add(message.ToString());
        }
    }

    // Flat ground at the given height.
    public class Terrain : Behaviour
    {
        public float height;

        public static Terrain activeTerrain => Object.FindObjectOfType<Terrain>();

        public float SampleHeight(Vector3 worldPosition)
        {
            return height;
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public enum WrapMode { Default, Once }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public AnimationClip clip;
    }

    // Remembers which clip plays; the clips are blank placeholders, made on first use.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        string playing;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name))
                {
                    states[name] = new AnimationState { clip = new AnimationClip { name = name } };
                }
                return states[name];
            }
        }

        public void Play(string animation)
        {
            playing = animation;
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            playing = animation;
        }

        /// <summary>
        /// Nothing ends a clip here, so the last clip played or cross-faded counts as playing until
        /// another starts, unlike Unity, where a clip that does not loop stops at its end.
        /// </summary>
        public bool IsPlaying(string animation)
        {
            return playing == animation;
        }
    }

    public class AudioClip : Object
    {
    }

    // Remembers whether it plays; what it plays is printed.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] " + name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[sound] " + name + " stops");
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("[sound] " + name + " pauses");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("[sound] " + name + " plays " + clip.name);
        }
    }

    // Every collider is a sphere of the given radius around its object's position.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest enabled collider of an active object on the ray; as in Unity, a collider that
        // the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            foreach (var c in Engine.Components<Collider>().Where(c => c.enabled))
            {
                Vector3 m = origin - c.transform.position;
                float b = Vector3.Dot(m, d);
                float q = Vector3.Dot(m, m) - c.radius * c.radius;
                if (q <= 0 || b * b < q)
                {
                    continue;
                }
                float t = -b - (float)System.Math.Sqrt(b * b - q);
                if (t >= 0 && t <= nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { point = origin + d * t, collider = c };
                    found = true;
                }
            }
            return found;
        }
    }
}
