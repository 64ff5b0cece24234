// Stand-in for Unity's engine (UnityEngine.Object): names, destroyed objects that compare equal to null,
// Instantiate (clones a hierarchy, copies the serialized fields, points inner references at the clones),
// Destroy at the end of the frame, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null and converts to false. Instantiate first builds
    /// the clone hierarchy and records each original-to-copy pair, then copies serialized fields so
    /// that references inside the tree land on the clones. Serialisierung decides which fields are
    /// copied and fills null ones with defaults.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool zerstoert;
        [NonSerialized] private string eigenerName = string.Empty;

        public virtual string name
        {
            get { return eigenerName; }
            set { eigenerName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.zerstoert;
            bool bNull = b is null || b.zerstoert;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.zerstoert;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && zerstoert);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Klonen(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Klonen(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Klonen(original, null, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Laufzeit.zuZerstoeren.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go)
            {
                go.transform.root.gameObject.bleibtBeimLaden = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] alle = FindObjectsOfType<T>();
            return alle.Length > 0 ? alle[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> gefunden = new List<T>();
            foreach (GameObject go in Laufzeit.objekte.ToArray())
            {
                if (!go.zerstoert && go.inSzene && go.activeInHierarchy)
                {
                    if (go is T g)
                    {
                        gefunden.Add(g);
                    }
                    foreach (Component c in go.komponenten)
                    {
                        if (c is T t)
                        {
                            gefunden.Add(t);
                        }
                    }
                }
            }
            return gefunden.ToArray();
        }

        // Instantiate: the whole hierarchy of the original, its serialized fields, inner references to the clones
        private static T Klonen<T>(T original, Transform parent, bool weltLage, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject quelle = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> zuordnung = new Dictionary<Object, Object>();
            GameObject kopie = KopiereBaum(quelle, zuordnung);
            kopie.name = quelle.name + "(Clone)";
            if (parent != null)
            {
                kopie.transform.SetParent(parent, false);
            }
            if (weltLage)
            {
                kopie.transform.position = position;
                kopie.transform.rotation = rotation;
            }
            foreach (KeyValuePair<Object, Object> paar in zuordnung)
            {
                if (paar.Key is Component && !(paar.Key is Transform))
                {
                    Serialisierung.FelderKopieren(paar.Key, paar.Value, zuordnung);
                }
            }
            kopie.activeSelf = quelle.activeSelf;
            Laufzeit.Aktivieren(kopie);
            return (T)zuordnung[original];
        }

        private static GameObject KopiereBaum(GameObject quelle, Dictionary<Object, Object> zuordnung)
        {
            GameObject kopie = new GameObject(quelle.name, quelle.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
            kopie.activeSelf = false;
            zuordnung[quelle] = kopie;
            zuordnung[quelle.transform] = kopie.transform;
            kopie.transform.localPosition = quelle.transform.localPosition;
            kopie.transform.localRotation = quelle.transform.localRotation;
            kopie.transform.localScale = quelle.transform.localScale;
            if (quelle.transform is RectTransform rt)
            {
                ((RectTransform)kopie.transform).sizeDelta = rt.sizeDelta;
            }
            foreach (Component c in quelle.komponenten)
            {
                if (!(c is Transform))
                {
                    zuordnung[c] = kopie.KomponenteAnlegen(c.GetType(), false);
                }
            }
            foreach (Transform kind in quelle.transform.kinder)
            {
                GameObject kindKopie = KopiereBaum(kind.gameObject, zuordnung);
                kindKopie.activeSelf = kind.gameObject.activeSelf;
                kindKopie.transform.SetParent(kopie.transform, false);
            }
            return kopie;
        }
    }

    // what Unity's serializer does for a scene object: defaults for serialized fields, copies for Instantiate
    internal static class Serialisierung
    {
        private static readonly Dictionary<Type, FieldInfo[]> felderCache = new Dictionary<Type, FieldInfo[]>();

        private static bool istStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        // the fields Unity would serialize: public or [SerializeField], not static, const, readonly or [NonSerialized];
        // the stand-in's own components keep all their state
        internal static FieldInfo[] Felder(Type typ)
        {
            lock (felderCache)
            {
                if (felderCache.TryGetValue(typ, out FieldInfo[] gespeichert))
                {
                    return gespeichert;
                }
                List<FieldInfo> felder = new List<FieldInfo>();
                for (Type t = typ; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                        {
                            continue;
                        }
                        if (istStandIn(t) || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                        {
                            felder.Add(f);
                        }
                    }
                }
                gespeichert = felder.ToArray();
                felderCache[typ] = gespeichert;
                return gespeichert;
            }
        }

        private static bool istSerialisierbareKlasse(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        private static bool istListe(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // the element types Unity serializes in an array or a list: primitives, enums, strings, engine types,
        // [Serializable] structs and classes of the game
        private static bool istSerialisierbaresElement(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || istStandIn(t) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.IsSerializable && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System")))
                || istSerialisierbareKlasse(t);
        }

        // null fields get what the serializer gives: empty arrays and lists (of element types it serializes), "" strings,
        // new [Serializable] objects
        internal static void Vorbelegen(object ziel, int tiefe)
        {
            if (tiefe > 7 || istStandIn(ziel.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Felder(ziel.GetType()))
            {
                if (f.GetValue(ziel) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(ziel, string.Empty);
                }
                else if (t.IsArray && t.GetArrayRank() == 1 && istSerialisierbaresElement(t.GetElementType()))
                {
                    f.SetValue(ziel, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (istListe(t) && istSerialisierbaresElement(t.GetGenericArguments()[0]))
                {
                    f.SetValue(ziel, Activator.CreateInstance(t));
                }
                else if (istSerialisierbareKlasse(t))
                {
                    object neu = Activator.CreateInstance(t);
                    Vorbelegen(neu, tiefe + 1);
                    f.SetValue(ziel, neu);
                }
            }
        }

        internal static void FelderKopieren(object quelle, object ziel, Dictionary<Object, Object> zuordnung)
        {
            foreach (FieldInfo f in Felder(quelle.GetType()))
            {
                if (f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1)
                {
                    continue;
                }
                f.SetValue(ziel, WertKopieren(f.GetValue(quelle), zuordnung));
            }
        }

        private static object WertKopieren(object wert, Dictionary<Object, Object> zuordnung)
        {
            if (wert == null || wert is string || wert.GetType().IsValueType)
            {
                return wert;
            }
            if (wert is Object o)
            {
                return zuordnung.TryGetValue(o, out Object kopie) ? kopie : o;
            }
            // Delegates are copied and retargeted at clones here, whereas Unity does not serialize
            // delegate fields, so a Unity clone starts with the field initializer's value.
            if (wert is Delegate d)
            {
                Delegate ergebnis = null;
                foreach (Delegate einzeln in d.GetInvocationList())
                {
                    Delegate neu = einzeln.Target is Object ziel && zuordnung.TryGetValue(ziel, out Object zielKopie)
                        ? Delegate.CreateDelegate(einzeln.GetType(), zielKopie, einzeln.Method)
                        : einzeln;
                    ergebnis = Delegate.Combine(ergebnis, neu);
                }
                return ergebnis;
            }
            if (wert is Array a)
            {
                if (a.Rank > 1)
                {
                    return a;
                }
                Array neu = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    neu.SetValue(WertKopieren(a.GetValue(i), zuordnung), i);
                }
                return neu;
            }
            if (istListe(wert.GetType()))
            {
                IList neu = (IList)Activator.CreateInstance(wert.GetType());
                foreach (object element in (IList)wert)
                {
                    neu.Add(WertKopieren(element, zuordnung));
                }
                return neu;
            }
            if (istSerialisierbareKlasse(wert.GetType()))
            {
                object neu = Activator.CreateInstance(wert.GetType());
                for (Type t = wert.GetType(); t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Copies every field of a nested class except [NonSerialized] and const
                        // ones, including private and readonly fields, whereas Unity copies only
                        // its public and [SerializeField] fields.
                        if (!f.IsNotSerialized && !f.IsLiteral)
                        {
                            f.SetValue(neu, WertKopieren(f.GetValue(wert), zuordnung));
                        }
                    }
                }
                return neu;
            }
            // Any other reference, such as a Dictionary or a HashSet, is shared between original
            // and clone here, whereas Unity does not serialize such fields, so a Unity clone gets
            // the initializer's value.
            return wert;
        }
    }
}
