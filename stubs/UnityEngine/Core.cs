// Stand-in for UnityEngine's objects (Unity's engine, which does not run here): game objects with
// components and a hierarchy, behaviours with coroutines, and Instantiate copying a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// Unity defers destruction to the end of the frame and accepts a component. Here the whole
        /// tree is marked destroyed at once, and anything but a GameObject fails the cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            foreach (var dead in gameObject.Tree().ToList())
            {
                dead.destroyed = true;
                dead.components.ForEach(component => component.destroyed = true);
                Host.objects.Remove(dead);
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var copies = new Dictionary<object, object>();
            var copy = Copy(original as GameObject ?? ((Component)(object)original).gameObject, copies);
            copy.transform.parent = parent;
            foreach (var pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, copies);
            }
            // Awake is called on every copied behaviour, inactive ones included, while Unity calls
            // it only on active objects.
            foreach (var behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>()) Host.Call(behaviour, "Awake");
            return (T)copies[original];
        }

        static GameObject Copy(GameObject original, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(component => !(component is Transform)))
            {
                var added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        static void CopyFields(object original, object copy, Dictionary<object, object> copies)
        {
            for (var type = original.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(original);
                    if (value is UnityEventBase unityEvent) value = unityEvent.Copy(copies);
                    else if (value != null && copies.TryGetValue(value, out var mapped)) value = mapped;
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => activeInHierarchy && !Root.prefab;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes: no OnEnable, OnDisable or first Awake is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (Live && component is MonoBehaviour behaviour) Host.Call(behaviour, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));

        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            return Host.objects.FirstOrDefault(found => found.Live && found.Matches(names, names.Length - 1));
        }

        bool Matches(string[] names, int last) => name == names[last] &&
            (last == 0 || transform.parent != null && transform.parent.gameObject.Matches(names, last - 1));
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(found => found.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        Transform m_Parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => m_Parent;
            set
            {
                m_Parent?.children.Remove(this);
                m_Parent = value;
                m_Parent?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            coroutine.Step();
        }
    }

    class Coroutine
    {
        public MonoBehaviour owner;
        public IEnumerator routine;
        public AsyncOperation waitFor;

        public bool Waiting => waitFor != null && !waitFor.isDone;

        public void Step()
        {
            // Only an AsyncOperation is waited on; any other yielded value, such as Unity's
            // WaitForSeconds, is not waited on.
            if (owner && routine.MoveNext()) waitFor = routine.Current as AsyncOperation;
            else Host.coroutines.Remove(this);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public static class Resources
    {
        /// <summary>
        /// Always null whatever the path, while Unity returns the asset found under Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object => null;
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Animator : MonoBehaviour
    {
        public Dictionary<string, UnityAction> events = new Dictionary<string, UnityAction>();

        /// <summary>
        /// Calls the registered event at once, where Unity sets a trigger parameter for the
        /// animation to act on.
        /// </summary>
        public void SetTrigger(string name)
        {
            Console.WriteLine(gameObject.name + ": " + name);
            if (events.TryGetValue(name, out var animationEvent)) animationEvent();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
        public string fileName;
    }
}
