// Stand-in for the Unity engine: scene objects and the components that scripts build on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Clones the original's object with its components and children; references among them
        /// point at the clone's, and List fields are copied.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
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
                                copy.Add(item != null && map.TryGetValue(item, out var mapped) ? mapped : item);
                            }
                            field.SetValue(clone, copy);
                        }
                        else if (value != null && map.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(clone, mapped);
                        }
                    }
                }
            }
            Engine.objects.AddRange(map.Values.OfType<GameObject>());
            var result = (T)map[original];
            var root = ((Component)(Object)result).gameObject;
            root.transform.parent = null;
            root.transform.position = position;
            Engine.Wake(root);
            return result;
        }

        static void Collect(GameObject original, Dictionary<object, object> map)
        {
            map[original] = original.MemberwiseClone();
            foreach (var component in original.components)
            {
                map[component] = component.MemberwiseClone();
            }
            foreach (Transform child in original.transform)
            {
                Collect(child.gameObject, map);
            }
        }

        /// <summary>
        /// A component goes alone and its object stays; an object goes with its children.
        /// </summary>
        public static void Destroy(Object obj)
        {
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

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Public List fields start empty, as the engine's serializer leaves them.
        /// </summary>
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

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                Engine.Print(name + (value ? " shown" : " hidden"));
            }
            active = value;
            Engine.Wake(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    /// <summary>
    /// Position only: a child keeps its offset from its parent and so moves with it.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Vector3 local;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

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

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
