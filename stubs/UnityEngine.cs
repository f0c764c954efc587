// Stand-in for the UnityEngine API (the game engine is not to be had here): only the members that src/,
// the start and the tests call. Objects, components and messages; the maths is in UnityMath.cs, the frame
// loop, physics and the camera's view cone in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

        //Clones the whole hierarchy of the original and points references inside it at the clones
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(map);
            foreach (Object clone in map.Values) clone.Relink(map);
            copy.transform.SetParent(null, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (Host.loaded && copy.activeSelf) copy.Switch(true);
            return map[original];
        }

        //The components of that type on active objects
        public static T[] FindObjectsOfType<T>() where T : Component { return Host.All<T>().ToArray(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        internal virtual void Relink(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object o = f.GetValue(this) as Object;
                    if (o != null && map.ContainsKey(o)) f.SetValue(this, map[o]);
                }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.objects.Add(this);
            Type t = Array.Find(types, typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(t);
            foreach (Type other in types) if (other != t) AddComponent(other);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString(), typeof(Renderer));
            primitive.AddComponent<SphereCollider>().radius = 0.5f;
            return primitive;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null && Host.loaded && activeInHierarchy) m.Switch(true);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (!value && parentActive && Host.loaded) Switch(false);
            activeSelf = value;
            if (value && parentActive && Host.loaded) Switch(true);
        }

        //Sends the message to every MonoBehaviour of an active object, private methods of base classes too
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Host.Call((MonoBehaviour)c, methodName, value);
        }

        //Wakes (Awake, OnEnable) or disables (OnDisable) this object and its active children
        internal void Switch(bool on)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) ((MonoBehaviour)c).Switch(on);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Switch(on);
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)Clone();
            map[this] = copy;
            copy.name = name + "(Clone)";
            Host.objects.Add(copy);
            copy.components = components.ConvertAll(c => { Component k = (Component)c.Clone(); map[c] = k; return k; });
            foreach (Transform child in transform.children) child.gameObject.Copy(map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(routine); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invoke { owner = this, method = methodName, next = Time.timeSinceLevelLoad + time, rate = repeatRate });
        }

        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }

        internal void Switch(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Host.Call(this, "Awake");
            }
            if (enabled) Host.Call(this, on ? "OnEnable" : "OnDisable");
        }

        internal override void Relink(Dictionary<Object, Object> map)
        {
            base.Relink(map);
            awoken = started = false;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
        }

        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        internal override void Relink(Dictionary<Object, Object> map)
        {
            base.Relink(map);
            children = children.ConvertAll(c => (Transform)map[c]);
        }
    }

    public class RectTransform : Transform { }

    public enum Space { World, Self }

    public enum PrimitiveType { Sphere }

    public enum KeyCode { None, Escape }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        //Reads key=value lines; without a file every key reads 0
        public static void Load(string path)
        {
            values.Clear();
            if (path == null) return;
            foreach (string line in System.IO.File.ReadAllLines(path))
                if (line.Contains("=")) values[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public static int GetInt(string key) { return values.ContainsKey(key) ? int.Parse(values[key]) : 0; }
    }

    public static class Input
    {
        //The key held down this frame, pressed by the start
        public static KeyCode pressed;

        public static bool GetKeyDown(KeyCode key) { return key == pressed; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    //No animation runs here: the states are asked for and nothing more
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }

        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object { }

    //No sound is played here: the source keeps its clip and the last one-shot it was given
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastOneShot;

        public void Play() { }

        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        private Material instance;
        internal bool isVisible;

        public Material material { get { return instance ?? (instance = new Material()); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main { get { return Host.Find<Camera>(); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Behaviour { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
