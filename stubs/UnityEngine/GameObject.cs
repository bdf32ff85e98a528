// Stand-in for the Unity engine: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, placeholder;
        readonly Transform tr;
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isPlaceholder)
        {
            this.name = name;
            placeholder = isPlaceholder;
            tr = new RectTransform();
            tr.gameObject = this;
            PlayerLoop.objects.Add(this);
        }

        internal override bool IsNull { get { return destroyed || placeholder; } }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (tr.parent is null || tr.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            PlayerLoop.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.Sync(c);
            return c;
        }

        IEnumerable<Component> All()
        {
            yield return tr;
            foreach (Component c in components.ToArray())
                if (!c.destroyed) yield return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in All())
                if (type.IsInstanceOfType(c)) return c;
            // When nothing matches, a concrete engine component is created and added, where Unity
            // would return null.
            if (type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type))
                return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in All())
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (!activeInHierarchy) return;
            foreach (Component c in All())
                if (c is MonoBehaviour && PlayerLoop.Find(c.GetType(), methodName, value != null) != null)
                {
                    received = true;
                    PlayerLoop.Call(c, methodName, value != null ? new[] { value } : null);
                }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.objects.ToArray())
                if (!go.IsNull && go.name == name && go.activeInHierarchy) return go;
            foreach (GameObject go in PlayerLoop.objects)
                if (go.placeholder && !go.destroyed && go.name == name && go.transform.parent is null) return go;
            // An unmatched name yields a placeholder whose IsNull is true, where Unity's Find
            // returns null.
            return new GameObject(name, true);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.FindAll(go => !go.IsNull && go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
