// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours,
// only as far as the game's scripts, the example and the tests call them. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys a GameObject with its children, or a component alone, after the delay in scaled seconds.</summary>
        public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((Time.time + t, obj, obj.Kill));
        public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

        internal virtual void Kill() => destroyed = true;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Host.behaviours.Add(behaviour);
            Host.Refresh();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        /// <summary>Calls the method on each behaviour of an active object; the host delivers triggers and clicks this way.</summary>
        public void SendMessage(string method, object value = null)
        {
            if (!activeInHierarchy) return;
            // Here a method missing from every behaviour is skipped silently, unlike Unity, whose
            // default SendMessage logs an error when no receiver is found.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(method, value);
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.tag == tag && o.activeInHierarchy);

        internal override void Kill()
        {
            base.Kill();
            foreach (var component in components.ToArray()) component.Kill();
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            transform.parent = null;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Kill()
        {
            base.Kill();
            if (this is MonoBehaviour { awoken: true } behaviour) behaviour.Call("OnDestroy");
            gameObject.components.Remove(this);
            Host.behaviours.Remove(this as MonoBehaviour);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        /// <summary>
        /// Here position is a plain field, so a child does not move with its parent, unlike Unity's
        /// world-space position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Here only an exact direct-child name matches, unlike Unity, which also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToArray()) child.parent = null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal bool live => !destroyed && gameObject.activeInHierarchy;

        /// <summary>Calls a method of this behaviour by name, private ones included, as the engine calls its messages.</summary>
        internal object Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        public void StartCoroutine(IEnumerator routine) => Host.Resume(new Host.Routine { owner = this, steps = routine });
        public void StartCoroutine(string method) => Host.Resume(new Host.Routine { owner = this, steps = (IEnumerator)Call(method), name = method });
        public void StopCoroutine(string method) => Host.routines.RemoveAll(r => r.owner == this && r.name == method);
        public void Invoke(string method, float time) => Host.invokes.Add((Time.time + time, this, () => Call(method)));
    }
}
