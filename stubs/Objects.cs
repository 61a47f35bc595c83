// Stand-in for the Unity engine, which is not here: scene objects and the components that src/ uses.
// Physics, sound and rendering are not simulated: these components hold what the scripts and the
// host set.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;

        /// <summary>The new object belongs to the scene that is loaded.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public AudioSource audio => GetComponent<AudioSource>();

        /// <summary>
        /// In Unity SetActive also sends OnEnable or OnDisable to the object's scripts, while this
        /// stub only sets the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>Finds an active object by name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// As the engine's loader does, gives null public GUIStyle fields a new style, then calls Awake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null)
                    field.SetValue(component, new GUIStyle());
            Engine.Send(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Camera camera => GetComponent<Camera>();

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    /// <summary>Kept relative to the parent, so children move and turn with it.</summary>
    public class Transform : Component
    {
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Unlike Unity's Transform, no localScale is kept, so a parent's scale never affects a
        /// child's world position here.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up => rotation * Vector3.up;

        /// <summary>Turns by Euler angles about the object's own axes.</summary>
        public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles);

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        /// <summary>Finds a child by name, active or not.</summary>
        public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public class Rigidbody : Component
    {
        public float drag;
        public Vector3 velocity;
        public Vector3 centerOfMass;
        /// <summary>
        /// Unity has no isSleeping field, only an IsSleeping() method, and wakes a sleeping body
        /// when a force or contact reaches it; here Sleep only sets a flag that the stub never
        /// clears.
        /// </summary>
        public bool isSleeping;

        public void Sleep() => isSleeping = true;
    }

    public class WheelCollider : Component
    {
        /// <summary>
        /// In Unity rpm is read-only and comes from the wheel's simulated spin, while here it is a
        /// plain field that keeps whatever value was last set.
        /// </summary>
        public float steerAngle, motorTorque, brakeTorque, rpm;
    }

    /// <summary>Plays nothing: it records what was asked of it.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
    }

    public class Camera : Component
    {
        public Matrix4x4 projectionMatrix = Matrix4x4.Perspective(60, Screen.width / (float)Screen.height, 0.3f, 1000);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class GUIText : Component
    {
        public string text;
        public Font font;
        public int fontSize;
    }

    public class GUITexture : Component
    {
        public Texture texture;
        public Rect pixelInset;
    }
}
