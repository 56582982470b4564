// Stand-in for Unity's scene objects: only the members that the game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Takes effect at once, so the object compares equal to null right after the call; Unity
        /// delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj) {
            obj.destroyed = true;
            if (obj is GameObject go) {
                Engine.objects.Remove(go);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            } else if (obj is Component c) {
                c.gameObject.components.Remove(c);
            }
        }

        // Copies a GameObject and its components, as Unity does with a prefab.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            // Only a GameObject original works: components are copied shallowly with
            // MemberwiseClone and child objects are not copied, whereas Unity clones the whole
            // hierarchy and also accepts a component as the original.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components) {
                if (!(c is Transform)) copy.Attach((Component)c.MemberwiseClone());
            }
            return copy as T;
        }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component {
            foreach (GameObject go in Engine.objects) {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value) { active = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// Searches inactive children as well, while Unity's default returns only components on
        /// active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++) {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new() {
            return Attach(new T());
        }

        internal T Attach<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public void SendMessage(string methodName, object value) {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        public static GameObject Find(string name) {
            // Matches the name alone, with no path lookup through '/' as Unity allows.
            return Engine.objects.Find(go => go.active && go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.objects.FindAll(go => go.active && go.tag == tag).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position and rotation, as Unity does.
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position {
            // The parent's scale is ignored here, while Unity's world position applies it.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Both in local space, as Unity's defaults are.
        public void Rotate(Vector3 eulers) {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }
    }
}
