// Stand-in for the game engine's object model (objects, components, behaviours, transforms),
// written from the scripts' calls; it is not the engine and renders nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
    public string name;
    internal bool destroyed;

    /// <summary>Deep-copies a game object with its children and components into the scene;
    /// references to parts of the original point at the copy's own parts.</summary>
    public static Object Instantiate(Object original) {
        var map = new Dictionary<object, object>();
        // The cast throws for anything but a game object, while the engine's Instantiate also
        // takes a component, copies that component's game object and returns the copied component.
        GameObject copy = ((GameObject)original).Clone(map, null);
        foreach(object part in map.Values) {
            if(part is Component component) component.Remap(map);
        }
        copy.Enter();
        return copy;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        GameObject copy = (GameObject)Instantiate(original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object obj, float t = 0) {
        // Only game objects can be passed here; the engine also destroys single components, which
        // this cast rejects with an exception.
        Engine.destroys.Add((Time.time + t, (GameObject)obj));
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public int layer;
    bool _active = true;
    internal bool inScene;
    internal List<Component> components = new List<Component>();

    public Transform transform { get; private set; }

    public GameObject(string name) : this(name, true) { }

    GameObject(string name, bool enter) {
        this.name = name;
        transform = AddComponent<Transform>();
        if(enter) Enter();
    }

    public bool activeInHierarchy {
        get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// Only the flag changes; the engine also sends OnEnable and OnDisable to the object's
    /// behaviours, which this stub never does.
    /// </summary>
    public void SetActive(bool value) { _active = value; }

    public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
    /// <summary>
    /// Inactive children are included here, while the engine's overload without arguments skips
    /// them.
    /// </summary>
    public T[] GetComponentsInChildren<T>() where T : class { return Tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public Animation animation { get { return GetComponent<Animation>(); } }
    public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

    public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
    public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }

    internal IEnumerable<GameObject> Tree() {
        yield return this;
        foreach(Transform child in transform) {
            foreach(GameObject g in child.gameObject.Tree()) yield return g;
        }
    }

    internal void Enter() {
        foreach(GameObject g in Tree().Where(g => !g.inScene)) { g.inScene = true; Engine.scene.Add(g); }
    }

    internal void Leave() {
        foreach(GameObject g in Tree()) { g.inScene = false; Engine.scene.Remove(g); }
    }

    internal GameObject Clone(Dictionary<object, object> map, Transform parent) {
        var copy = new GameObject(parent == null ? name + "(Clone)" : name, false) { tag = tag, layer = layer, _active = _active };
        map[this] = copy;
        copy.components.Clear();
        foreach(Component component in components) {
            Component part = component.Copy();
            part.gameObject = copy;
            copy.components.Add(part);
            map[component] = part;
        }
        copy.transform = copy.GetComponent<Transform>();
        copy.transform.Attach(parent);
        foreach(Transform child in transform) child.gameObject.Clone(map, copy.transform);
        return copy;
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

    public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

    public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
    public Renderer renderer { get { return gameObject.renderer; } }
    public Collider collider { get { return gameObject.collider; } }
    public AudioSource audio { get { return gameObject.audio; } }
    public Animation animation { get { return gameObject.animation; } }
    public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

    internal virtual Component Copy() { return (Component)MemberwiseClone(); }

    /// <summary>Points every field that refers to a part of the original at the copy's part.</summary>
    internal void Remap(Dictionary<object, object> map) {
        for(System.Type type = GetType(); type != null; type = type.BaseType) {
            foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                object value = field.GetValue(this);
                if(value != null && !field.FieldType.IsValueType && map.TryGetValue(value, out object part)) field.SetValue(this, part);
            }
        }
    }
}

public class Behaviour : Component {
    /// <summary>
    /// A plain field: switching it sends no OnEnable or OnDisable message, as the engine would.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool started;

    internal override Component Copy() {
        var copy = (MonoBehaviour)base.Copy();
        copy.started = false;
        return copy;
    }

    public Coroutine StartCoroutine(IEnumerator routine) {
        var coroutine = new Coroutine(this, routine);
        coroutine.Advance();
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine) { Engine.coroutines.Remove(routine); }

    public static void print(object message) { Debug.Log(message); }
}

public class Transform : Component, IEnumerable {
    Transform _parent;
    List<Transform> _children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    internal override Component Copy() {
        var copy = (Transform)base.Copy();
        copy._parent = null;
        copy._children = new List<Transform>();
        return copy;
    }

    internal void Attach(Transform parent) {
        _parent?._children.Remove(this);
        _parent = parent;
        parent?._children.Add(this);
    }

    /// <summary>Setting the parent keeps the world position and rotation.</summary>
    public Transform parent {
        get { return _parent; }
        set {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(value);
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    public Vector3 position {
        get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
        set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation {
        get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
        set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }

    internal Vector3 lossyScale {
        get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
    }

    internal Vector3 TransformPoint(Vector3 point) {
        Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
        return _parent == null ? inParent : _parent.TransformPoint(inParent);
    }

    public Vector3 InverseTransformPoint(Vector3 point) {
        Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
        Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
        return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
    }

    public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

    /// <summary>
    /// Only direct children are matched, by exact name; the engine's lookup also follows paths
    /// separated by slashes.
    /// </summary>
    public Transform FindChild(string name) { return _children.FirstOrDefault(c => c.gameObject.name == name); }

    public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }
}
}
