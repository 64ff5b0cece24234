// Stand-in for Unity's engine (UnityEngine.GameObject): active state, components, lookups in the hierarchy, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> komponenten = new List<Component>();
        [NonSerialized] internal bool activeSelfFeld = true;
        [NonSerialized] internal bool bleibtBeimLaden;

        // stand-in only: a prefab asset, not part of the scene (no messages, not found); its clones are
        public bool istVorlage;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            komponenten.Add(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            komponenten[0].gameObject = this;
            Laufzeit.objekte.Add(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)komponenten[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFeld; }
            internal set { activeSelfFeld = value; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfFeld && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inSzene
        {
            get { return !transform.root.gameObject.istVorlage; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFeld == value)
            {
                return;
            }
            bool vorher = activeInHierarchy;
            if (!value && vorher)
            {
                Laufzeit.Deaktivieren(this);
            }
            activeSelfFeld = value;
            if (value && !vorher)
            {
                Laufzeit.Aktivieren(this);
            }
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole against each object's name here, unlike
            // Unity's Find, which treats it as a path through the hierarchy.
            foreach (GameObject go in Laufzeit.objekte.ToArray())
            {
                if (!go.zerstoert && go.inSzene && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(transform is RectTransform))
            {
                RectTransform rt = new RectTransform();
                rt.gameObject = this;
                rt.Uebernehmen(transform);
                komponenten[0] = rt;
                return rt;
            }
            // Components named by a RequireComponent attribute on the type are not added here,
            // unlike Unity, which adds them together with the requested component.
            return KomponenteAnlegen(componentType, true);
        }

        internal Component KomponenteAnlegen(Type typ, bool erwecken)
        {
            Component c = (Component)Activator.CreateInstance(typ, true);
            c.gameObject = this;
            Serialisierung.Vorbelegen(c, 0);
            komponenten.Add(c);
            Laufzeit.komponenten.Add(c);
            if (erwecken)
            {
                Laufzeit.Erwecken(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in komponenten)
            {
                if (c is T t && !c.zerstoert)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in komponenten)
            {
                if (type.IsInstanceOfType(c) && !c.zerstoert)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> liste = new List<T>();
            foreach (Component c in komponenten)
            {
                if (c is T t && !c.zerstoert)
                {
                    liste.Add(t);
                }
            }
            return liste.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] alle = GetComponentsInChildren<T>(includeInactive);
            return alle.Length > 0 ? alle[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> liste = new List<T>();
            Sammeln(this, includeInactive, liste);
            return liste.ToArray();
        }

        private static void Sammeln<T>(GameObject go, bool includeInactive, List<T> liste)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            liste.AddRange(go.GetComponents<T>());
            foreach (Transform kind in go.transform.kinder)
            {
                Sammeln(kind.gameObject, includeInactive, liste);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T gefunden = t.gameObject.GetComponent<T>();
                    if (gefunden != null)
                    {
                        return gefunden;
                    }
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            bool empfangen = false;
            foreach (Component c in komponenten.ToArray())
            {
                if (c is MonoBehaviour mb && Laufzeit.Senden(mb, methodName))
                {
                    empfangen = true;
                }
            }
            if (!empfangen)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
