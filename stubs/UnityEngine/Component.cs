// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, coroutines and script attributes.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components forward name, transform and GetComponent to their GameObject; enabling, Invoke
    /// and coroutines go to PlayerLoop. AddComponentMenu and FormerlySerializedAs discard their
    /// arguments, unlike Unity, whose attributes keep them (componentOrder, oldName).
    /// </summary>
    public class Component : Object
    {
        [NonCopied] internal GameObject go;

        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled == value) return; isEnabled = value; PlayerLoop.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonCopied] internal bool awoken, live, started;

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool stopped, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
