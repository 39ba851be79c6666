// Stand-in for Unity's objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    internal Object Copy() => (Object)MemberwiseClone();

    /// <summary>
    /// Only a GameObject can be cloned here, as the original is cast to GameObject; Unity also
    /// accepts a component and returns the copy of that component.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject copy = Host.Clone((GameObject)(Object)original, position, rotation);
        Host.Wake(copy);
        return (T)(Object)copy;
    }

    /// <summary>
    /// A component passed here fails the cast to GameObject, whereas Unity destroys just that
    /// component.
    /// </summary>
    public static void Destroy(Object obj) => Host.Destroy((GameObject)obj);

    public static void Destroy(Object obj, float t) => Host.Schedule(obj, null, t, -1, () => Host.Destroy((GameObject)obj));

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool awake, started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate, () => Host.Call(this, methodName));

    public void CancelInvoke(string methodName) => Host.Cancel(this, methodName);

    public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal bool kept;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        // The component gets its own copy of the name, so renaming the GameObject later leaves the
        // component's name unchanged, unlike Unity, where a component's name is its GameObject's
        // name.
        T component = new() { gameObject = this, name = name };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Transform : Component
{
    internal Vector3 localPosition;
    internal Quaternion localRotation = Quaternion.identity;
    internal readonly List<Transform> children = new();
    Transform up;

    public Transform parent
    {
        get => up;
        set { up?.children.Remove(this); up = value; value?.children.Add(this); }
    }

    public Vector3 position
    {
        get => up == null ? localPosition : up.position + up.rotation * localPosition;
        set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
    }

    public Quaternion rotation
    {
        get => up == null ? localRotation : up.rotation * localRotation;
        set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
    }

    public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

    public Transform GetChild(int index) => children[index];

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}
