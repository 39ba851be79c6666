// Stand-in for the part of Unity's player that has no API: the scene, the frame loop, scene builders and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    class Timer { public Object owner; public string name; public float due, repeat; public Action action; }

    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static readonly List<GameObject> objects = new();
    static readonly Dictionary<string, Action> scenes = new();
    static readonly List<Timer> timers = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();
    static string nextScene;

    public static string scene { get; private set; }

    public static void AddScene(string name, Action build) => scenes[name] = build;

    public static void LoadScene(string name) => nextScene = name;

    public static void Prefab(GameObject prefab)
    {
        Tree(prefab, o => objects.Remove(o));
        Resources.assets[prefab.name] = prefab;
    }

    public static void Reset()
    {
        objects.Clear();
        timers.Clear();
        contacts.Clear();
    }

    public static void Frame()
    {
        if (nextScene != null)
        {
            objects.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(Destroy);
            scenes[scene = nextScene]();
            nextScene = null;
        }
        Time.time += Time.deltaTime;
        objects.ToList().ForEach(Wake);
        foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => m && !m.started))
        {
            m.started = true;
            Call(m, "Start");
        }
        // Bodies only move by their velocity, with no gravity, forces or collision response, all
        // of which Unity's 2D physics would apply.
        Live<Rigidbody2D>().ForEach(body => body.transform.position += body.velocity * Time.deltaTime);
        Contacts();
        // Only Awake, Start and Update come from the loop; FixedUpdate and LateUpdate, which Unity
        // also calls, never run.
        foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => m && m.started))
        {
            Call(m, "Update");
        }
        foreach (Timer t in timers.Where(t => t.due <= Time.time).ToList())
        {
            if (t.repeat < 0 || !t.owner)
            {
                timers.Remove(t);
            }
            t.due += t.repeat;
            if (t.owner)
            {
                t.action();
            }
        }
    }

    static void Contacts()
    {
        List<Collider2D> all = Live<Collider2D>();
        // Two colliders touch when their centres are nearer than the sum of their size values,
        // whatever their shapes. Colliders under one root never touch each other.
        HashSet<(Collider2D, Collider2D)> touching = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => Root(a.transform) != Root(b.transform)
            && ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude < a.size + b.size).Select(b => (a, b))).ToHashSet();
        foreach ((Collider2D a, Collider2D b) in touching)
        {
            Contact(a, b, contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
        }
        // Exit is sent only for pairs with a trigger, so solid colliders that part get no
        // OnCollisionExit2D, which Unity would send.
        foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
        {
            Contact(a, b, "Exit2D");
        }
        contacts = touching;
    }

    static void Contact(Collider2D a, Collider2D b, string stage)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) }.Where(p => p.Item1 && p.Item2))
        {
            // Only gameObject is set on the Collision2D, without the contact points and relative
            // velocity Unity fills in.
            Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + stage, trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }

    static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

    static void Tree(GameObject go, Action<GameObject> act)
    {
        act(go);
        go.transform.children.ToList().ForEach(child => Tree(child.gameObject, act));
    }

    internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    internal static void Wake(GameObject go) => Tree(go, o =>
    {
        foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToList().Where(m => m && !m.awake && o.activeInHierarchy))
        {
            m.awake = true;
            Call(m, "Awake");
        }
    });

    internal static void Destroy(GameObject go) => Tree(go, o =>
    {
        objects.Remove(o);
        o.destroyed = true;
        o.components.ForEach(c => c.destroyed = true);
    });

    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
    {
        Dictionary<Object, Object> map = new();
        GameObject copy = Copy(original, null, map);
        foreach (Component c in map.Values.OfType<Component>())
        {
            foreach (FieldInfo f in Hierarchy(c.GetType()).SelectMany(t => t.GetFields(Members)).Where(f => f.GetValue(c) is Object o && map.ContainsKey(o)))
            {
                f.SetValue(c, map[(Object)f.GetValue(c)]);
            }
        }
        copy.name += "(Clone)";
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject copy = new(original.name) { tag = original.tag, layer = original.layer };
        copy.SetActive(original.activeSelf);
        copy.transform.parent = parent;
        copy.transform.localPosition = original.transform.localPosition;
        copy.transform.localRotation = original.transform.localRotation;
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (Component c in original.components.Skip(1))
        {
            map[c] = c.Copy();
            copy.components.Add((Component)map[c]);
        }
        original.transform.children.ForEach(child => Copy(child.gameObject, copy.transform, map));
        return copy;
    }

    static IEnumerable<Type> Hierarchy(Type type)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            yield return t;
        }
    }

    internal static void Call(Component c, string method, params object[] args)
    {
        MethodInfo m = Hierarchy(c.GetType()).Select(t => t.GetMethod(method, Members)).FirstOrDefault(m => m != null);
        m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Send(GameObject go, string message, params object[] args) => SendTo(go.components.OfType<MonoBehaviour>().ToList(), message, args);

    internal static void SendAll(string message, params object[] args) => SendTo(Live<MonoBehaviour>(), message, args);

    static void SendTo(List<MonoBehaviour> receivers, string message, object[] args)
    {
        foreach (MonoBehaviour m in receivers.Where(m => m))
        {
            Call(m, message, args);
        }
    }

    internal static void Schedule(Object owner, string name, float delay, float repeat, Action action)
    {
        timers.Add(new Timer { owner = owner, name = name, due = Time.time + delay, repeat = repeat, action = action });
    }

    internal static void Cancel(Object owner, string name) => timers.RemoveAll(t => t.owner == owner && t.name == name);

    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Schedule(owner, null, (routine.Current as WaitForSeconds)?.seconds ?? 0, -1, () => Run(owner, routine));
        }
    }
}
