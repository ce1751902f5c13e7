// Stand-in for the Unity engine: scene objects and the components that scripts build on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    // Clones the original's object with its components and children: fields that point among
    // them point at the clone's, and List fields are copied.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var map = new Dictionary<object, object>();
        // Only a component can be cloned here; Unity also clones a GameObject passed directly,
        // which this cast rejects.
        Collect(((Component)(Object)original).gameObject, map);
        foreach (var clone in map.Values)
        {
            for (var type = clone.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(clone);
                    if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            copy.Add(item == null ? null : map.GetValueOrDefault(item, item));
                        }
                        field.SetValue(clone, copy);
                    }
                    else if (value != null && map.ContainsKey(value))
                    {
                        field.SetValue(clone, map[value]);
                    }
                }
            }
        }
        Engine.objects.AddRange(map.Values.OfType<GameObject>());
        var root = ((Component)map[original]).gameObject;
        root.transform.parent = null;
        root.transform.position = position;
        Engine.Wake(root);
        return (T)map[original];
    }

    static void Collect(GameObject original, Dictionary<object, object> map)
    {
        map[original] = original.MemberwiseClone();
        original.components.ForEach(c => map[c] = c.MemberwiseClone());
        foreach (Transform child in original.transform)
        {
            Collect(child.gameObject, map);
        }
    }

    // A component goes alone and its object stays; an object goes with its children.
    public static void Destroy(Object obj)
    {
        // Destruction happens at once here, while Unity waits until the end of the current frame's
        // update loop.
        if (obj is Component component)
        {
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }
        else if (obj is GameObject gameObject)
        {
            gameObject.transform.parent = null;
            Remove(gameObject);
        }
    }

    static void Remove(GameObject gameObject)
    {
        Engine.objects.Remove(gameObject);
        gameObject.components.ForEach(c => c.destroyed = true);
        foreach (Transform child in gameObject.transform)
        {
            Remove(child.gameObject);
        }
    }

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Scene<T>();
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    internal bool active = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];

    internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    // Public List fields start empty, as the engine's serializer leaves them.
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
        {
            field.SetValue(component, Activator.CreateInstance(field.FieldType));
        }
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (active != value)
        {
            Engine.Print(name + (value ? " shown" : " hidden"));
        }
        active = value;
        Engine.Wake(this);
    }

    /// <summary>
    /// Only the exact name is matched here, while Unity also takes a path separated by slashes.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : Component
    {
        // This stub also searches inactive objects, unlike Unity, which skips them by default.
        return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }
}

// Position only: a child keeps its offset from its parent and so moves with it.
public class Transform : Component, IEnumerable
{
    Vector3 local;
    Transform parentTransform;
    internal List<Transform> children = new();

    public Vector3 position
    {
        get => parentTransform == null ? local : parentTransform.position + local;
        set => local = parentTransform == null ? value : value - parentTransform.position;
    }

    public Transform parent
    {
        get => parentTransform;
        set
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public Vector3 right => new Vector3(1f, 0f);
    public Vector3 up => new Vector3(0f, 1f);

    public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class MonoBehaviour : Component
{
    internal bool awoken;
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class HideInInspector : Attribute
{
}
