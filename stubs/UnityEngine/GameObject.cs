// Stand-in for the Unity engine's GameObject: components, activity, tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal bool active = true, prefab, keep;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            // Every object gets a RectTransform here, while a new GameObject in Unity gets a plain
            // Transform.
            transform = (Transform)Attach(new RectTransform());
        }

        internal bool InScene => !destroyed && !prefab;
        internal bool Running => InScene && activeInHierarchy;

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (EngineHost.defer == 0) EngineHost.RefreshTree(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            EngineHost.comps.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (EngineHost.defer == 0 && c is Behaviour b) EngineHost.Refresh(b);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.children)
                if (child.gameObject.active && (found = child.gameObject.GetComponentInChildren<T>()) != null) return found;
            return default;
        }

        /// <summary>
        /// Only the whole name is compared here, whereas Unity also reads a name containing '/' as
        /// a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            EngineHost.objects.FirstOrDefault(g => g.name == name && g.Running);

        /// <summary>
        /// A tag that no object carries, defined or not, gives an empty array in this stub, unlike
        /// Unity, which throws for a tag missing from the Tag Manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.objects.Where(g => g.tag == tag && g.Running).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            if (!EngineHost.Send(this, methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
