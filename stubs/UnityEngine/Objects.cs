// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): a scene of plain objects that Host runs frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Clones the whole hierarchy with its components; references inside it point at the clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, clones);
            copy.name = source.name + "(Clone)";
            foreach (Object clone in clones.Values)
            {
                if (clone is Component component && !(clone is Transform))
                {
                    for (Type type = clone.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        // Only fields that hold an Object directly are remapped; Unity also remaps
                        // references inside serialized lists and arrays.
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (field.GetValue(clone) is Object value && clones.TryGetValue(value, out Object mapped))
                            {
                                field.SetValue(clone, mapped);
                            }
                        }
                    }
                }
            }
            Host.Awaken(copy);
            return (T)clones[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> clones)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // shares lists and arrays with the original, whereas Unity copies only serialized
            // fields and gives the clone its own lists.
            var copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            copy.inScene = true;
            clones[source] = copy;
            Host.objects.Add(copy);
            foreach (Component component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = false;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                    behaviour.coroutines = new List<IEnumerator>();
                }
                copy.components.Add(clone);
                clones[component] = clone;
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clones).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Host.pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                go.transform.SetParent(null, true);
                foreach (Component component in go.components.ToArray())
                {
                    DestroyImmediate(component);
                }
                Host.objects.Remove(go);
            }
            else if (obj is Component component)
            {
                // No OnDisable is sent before OnDestroy, unlike Unity for an enabled behaviour on
                // an active object.
                if (component.awoken)
                {
                    Host.Send(component, "OnDestroy");
                }
                // A Transform is removed like any other component in this stub, while Unity
                // refuses to destroy a Transform component.
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            Host.objects.Add(this);
            foreach (Type type in types)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent from here, unlike Unity.
            active = value;
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (inScene && activeInHierarchy)
            {
                Host.Awake(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        /// <summary>
        /// Matches the whole name only, while Unity's GameObject.Find also takes a path through the
        /// hierarchy separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name && o.inScene && o.activeInHierarchy);

        /// <summary>
        /// A tag that no active object has gives null, with no check that the tag is defined, while
        /// Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.tag == tag && o.inScene && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>
        /// Runs the named iterator method to its first yield now, then on from frame to frame.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Host.Find(GetType(), methodName).Invoke(this, null);
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public void StopAllCoroutines()
        {
            coroutines = new List<IEnumerator>();
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Host.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get;
            internal set;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children by exact name, while Unity's Transform.Find also follows a
        /// path separated by '/'.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(LossyScale(), point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = LossyScale();
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        Vector3 LossyScale() => parent == null ? localScale : Vector3.Scale(parent.LossyScale(), localScale);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // Keeps world position and rotation but leaves localScale as it was, while Unity also
            // adjusts localScale so the world scale stays.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void LookAt(Transform target) => LookAt(target.position);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
