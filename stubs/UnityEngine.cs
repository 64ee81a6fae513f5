// Stand-in for the Unity engine: the members the scripts call, Unity's lifecycle, and Engine, the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Only public and [SerializeField] fields are copied, shallowly, with references to the
    /// prefab's own components remapped to the clone. Unity also clones child objects and copies
    /// nested serializable objects.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Component
    {
        var source = original.gameObject.components;
        var copy = new GameObject(original.name + "(Clone)") { activeSelf = false };
        copy.transform.parent = parent;
        source.ForEach(c => copy.Add((Component)Activator.CreateInstance(c.GetType())));
        for (var i = 0; i < source.Count; i++)
        {
            foreach (var field in source[i].GetType().GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                var value = field.GetValue(source[i]);
                field.SetValue(copy.components[i], value is Component c && source.Contains(c) ? copy.components[source.IndexOf(c)] : value);
            }
        }
        copy.SetActive(original.gameObject.activeSelf);
        return (T)copy.components[source.IndexOf(original)];
    }

    /// <summary>
    /// Unity delays destruction until the end of the frame, but this stub deactivates the object,
    /// sends OnDestroy and removes it at once.
    /// </summary>
    public static void Destroy(GameObject gameObject)
    {
        gameObject.SetActive(false);
        gameObject.components.Where(c => c.awoken).ToList().ForEach(c => c.Send("OnDestroy"));
        GameObject.all.Remove(gameObject);
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public string name, tag;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform() { gameObject = this };
        all.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;

    public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.activeSelf && g.tag == tag);

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (activeSelf != value)
        {
            activeSelf = value;
            Engine.coroutines.RemoveAll(c => !value && c.owner == this);
            components.ToList().ForEach(c => Activate(c));
        }
    }

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        component.Send("OnValidate");
        return Activate(component);
    }

    private Component Activate(Component component)
    {
        if (activeSelf && !component.awoken)
        {
            component.awoken = true;
            component.Send("Awake");
        }
        if (activeSelf != component.isEnabled && component.awoken)
        {
            component.isEnabled = activeSelf;
            component.Send(activeSelf ? "OnEnable" : "OnDisable");
        }
        return component;
    }
}

public class Component : Object
{
    internal bool awoken, isEnabled, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    /// <summary>
    /// This stub checks only the object and its direct children, taking the first active one in
    /// creation order. Unity searches every descendant depth-first.
    /// </summary>
    public T GetComponentInChildren<T>() => GameObject.all.Where(g => g.activeSelf && (g == gameObject || g.transform.parent == transform)).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    internal void Send(string message) => GetType().GetMethod(message, Members)?.Invoke(this, null);
}

public class MonoBehaviour : Component
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine() { owner = gameObject, routine = routine };
        Engine.coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }
}

public class Coroutine
{
    internal GameObject owner;
    internal IEnumerator routine;
    internal float wait;

    internal void Step()
    {
        if (!routine.MoveNext())
        {
            Engine.coroutines.Remove(this);
        }
        wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Engine
{
    internal static readonly List<Coroutine> coroutines = new();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        foreach (var component in GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).Where(c => !c.started).ToList())
        {
            component.started = true;
            component.Send("Start");
        }
        foreach (var coroutine in coroutines.ToList().Where(c => coroutines.Contains(c) && (c.wait -= deltaTime) <= 0))
        {
            coroutine.Step();
        }
        DG.Tweening.DOTween.Update(deltaTime);
    }

    public static void Set(object target, string name, object value)
    {
        var field = Field(target.GetType(), name);
        field.SetValue(target, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, value) : value);
    }

    private static FieldInfo Field(Type type, string name) => type.GetField(name, Object.Members) ?? Field(type.BaseType, name);

    public static void Clear()
    {
        GameObject.all.ToList().ForEach(Object.Destroy);
        DG.Tweening.DOTween.sequences.Clear();
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Transform parent;

    /// <summary>
    /// Here up is fixed and ignores rotation, whereas Unity's up follows the transform's rotation.
    /// </summary>
    public Vector3 up => new(0, 1, 0);

    public Vector3 localPosition
    {
        get => position - (parent?.position ?? Vector3.zero);
        set => position = value + (parent?.position ?? Vector3.zero);
    }
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Animation : Component
{
    public bool isPlaying;

    public bool Play() => isPlaying = gameObject.activeSelf;

    public void Stop() => isPlaying = false;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    /// <summary>
    /// A zero vector gives NaN here, while Unity returns the zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;

    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Vector4(float x, float y, float z, float w);

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color cyan => new(0, 1, 1);
    public static Color gray => new(0.5f, 0.5f, 0.5f);
    public static Color green => new(0, 1, 0);
    public static Color white => new(1, 1, 1);
    public static Color yellow => new(1, 0.92156863f, 0.015686275f);
    public static Color red => new(1, 0, 0);

    public static implicit operator Vector4(Color c) => new(c.r, c.g, c.b, c.a);
}

public static class Mathf
{
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

public static class Time
{
    public static float deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class SerializeField : Attribute { }

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}
