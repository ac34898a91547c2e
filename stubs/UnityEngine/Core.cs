// Stand-in for the Unity engine (the host that loads these scripts, not rebuilt here): objects,
// transforms and the player's life cycle, with only the members the scripts call. Engine holds
// the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static Object Live(Object o) => o is null || o.destroyed ? null : o;

        /// <summary>
        /// The object is destroyed at once, unlike in Unity, which delays destruction until the end
        /// of the current frame. No OnDestroy is sent here either.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (Component component in gameObject.components.ToArray()) Destroy(component);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Engine.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.components.OfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).keptOnLoad = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool keptOnLoad;
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Components that become active for the first time are woken.
        /// </summary>
        public void SetActive(bool value)
        {
            // Only Awake is sent. Unity would also send OnEnable or OnDisable.
            active = value;
            foreach (Component component in Engine.components.ToArray())
            {
                if (!component.awoken && component.gameObject.activeInHierarchy) Engine.Awake(component);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            if (activeInHierarchy) Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }

        Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + localRotation * (Vector3)((System.Numerics.Vector3)localScale * point);
            return parent == null ? point : parent.TransformPoint(point);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parent != null) point = parent.InverseTransformPoint(point);
            return (System.Numerics.Vector3)(Quaternion.Inverse(localRotation) * (point - localPosition)) / localScale;
        }

        /// <summary>
        /// Turns about the object's own axis.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine to its first yield at once; the engine resumes it each frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int frame;
        float resumeAt;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Engine.frameCount;
            // Only a WaitForSeconds delays the routine. Any other yielded value waits one frame,
            // whereas Unity waits for a yielded coroutine or IEnumerator to finish.
            resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        internal bool Due => Engine.frameCount > frame && Time.time >= resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The stand-in has one clock: frame time.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first active Camera of any tag, whereas Unity picks a camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions;

        public int positionCount;
        public void SetPositions(Vector3[] positions) => this.positions = positions;
    }

    public class Sprite : Object { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { F = 102 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new(), next = new();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// Can only be set through SetResolution here; Unity's fullScreen property also has a
        /// public setter.
        /// </summary>
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// A Data folder in the current directory unless the host sets it.
        /// </summary>
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");

        public static event Action quitting;

        /// <summary>
        /// Sends OnApplicationQuit and raises quitting at once, and nothing stops; a Unity player
        /// shuts down after a call to Quit.
        /// </summary>
        public static void Quit()
        {
            foreach (Component component in Engine.Live()) Engine.Call(component, "OnApplicationQuit");
            quitting?.Invoke();
        }
    }

    // The public fields of the object's own class, as JSON.
    public static class JsonUtility
    {
        /// <summary>
        /// Writes only public instance fields; Unity also writes private fields marked with
        /// SerializeField.
        /// </summary>
        public static string ToJson(object obj) =>
            JsonSerializer.Serialize(obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).ToDictionary(f => f.Name, f => f.GetValue(obj)));

        /// <summary>
        /// Only the fields that the JSON names change.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                FieldInfo field = objectToOverwrite.GetType().GetField(property.Name);
                field?.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType));
            }
        }
    }

    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    /// <summary>
    /// The host's part: runs frames as Unity's player does and presses keys.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> components = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static int frameCount;

        /// <summary>
        /// The key reads as pressed during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => Input.next.Add(key);

        /// <summary>
        /// A pending scene load, then Start for new behaviours, Update, and the coroutines that are due.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down = Input.next;
            Input.next = new();
            SceneManager.LoadPending();
            // Only Start and Update are sent here; Unity also sends messages such as FixedUpdate,
            // LateUpdate and OnEnable.
            foreach (Component component in Live().Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in Live().Where(c => c.started)) Call(component, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (coroutine.Due && !coroutine.Step()) coroutines.Remove(coroutine);
            }
        }

        internal static IEnumerable<Component> Live() =>
            components.ToArray().Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

        internal static void Awake(Component component)
        {
            component.awoken = true;
            Call(component, "Awake");
        }

        internal static void Call(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
