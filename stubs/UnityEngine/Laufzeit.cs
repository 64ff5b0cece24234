// Stand-in for Unity's engine: the player loop. Messages called by reflection (any visibility, an exception logged and the
// frame going on), activation, destroying at the end of the frame, scene loading through builders, fixed-step frames.
// Laufzeit is stand-in only: the host registers a builder per scene and runs the frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Laufzeit
    {
        // virtual seconds per frame (exact in float, so runs repeat)
        public static float schritt = 1f / 64;

        internal static double zeit;
        internal static readonly List<GameObject> objekte = new List<GameObject>();
        internal static readonly List<Component> komponenten = new List<Component>();
        internal static readonly List<Coroutine> coroutinen = new List<Coroutine>();
        internal static readonly List<Object> zuZerstoeren = new List<Object>();
        internal static string aktiveSzene = string.Empty;

        private static readonly Dictionary<string, Action> szenen = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methoden = new Dictionary<(Type, string), MethodInfo>();
        private static string zuLaden;
        private static bool baut;

        public static void SzeneRegistrieren(string name, Action bauer)
        {
            szenen[name] = bauer;
        }

        // loads a scene now (the host's start); scripts use SceneManager.LoadScene, which waits for the end of the frame
        public static void SzeneLaden(string name)
        {
            Laden(name);
        }

        // stand-in only: Awake and OnEnable now, even while a scene is being built (objects the builder itself reads)
        public static void SofortErwecken(GameObject go)
        {
            bool baute = baut;
            baut = false;
            Aktivieren(go);
            baut = baute;
        }

        internal static void SzeneVormerken(string name)
        {
            zuLaden = name;
        }

        public static void Frame()
        {
            Time.frameCount++;
            zeit += schritt;
            Input.NeuesFrame();
            Physics2D.Schritt(schritt);
            foreach (Component c in komponenten.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.gestartet && bereit(mb))
                {
                    mb.gestartet = true;
                    Senden(mb, "Start");
                }
            }
            // Only Start and Update are sent each frame, with physics stepped once per frame.
            // Unlike in Unity, no FixedUpdate or LateUpdate message reaches any script.
            foreach (Component c in komponenten.ToArray())
            {
                if (c is MonoBehaviour mb && mb.gestartet && bereit(mb))
                {
                    Senden(mb, "Update");
                }
            }
            foreach (Component c in komponenten.ToArray())
            {
                if (c is Animator a && !a.zerstoert && a.gameObject.inSzene)
                {
                    a.Schritt(schritt);
                }
            }
            foreach (Coroutine c in coroutinen.ToArray())
            {
                c.Frame();
            }
            coroutinen.RemoveAll(c => c.fertig);
            FrameEnde();
        }

        private static bool bereit(MonoBehaviour mb)
        {
            return !mb.zerstoert && mb.erwacht && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.inSzene;
        }

        private static void FrameEnde()
        {
            while (zuZerstoeren.Count > 0)
            {
                Object[] liste = zuZerstoeren.ToArray();
                zuZerstoeren.Clear();
                foreach (Object o in liste)
                {
                    if (o is GameObject go)
                    {
                        Zerstoeren(go);
                    }
                    else if (o is Component c && !(c is Transform))
                    {
                        KomponenteZerstoeren(c);
                    }
                }
            }
            if (zuLaden != null)
            {
                string name = zuLaden;
                zuLaden = null;
                Laden(name);
            }
        }

        private static void Laden(string name)
        {
            if (!szenen.TryGetValue(name, out Action bauer))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (GameObject go in objekte.ToArray())
            {
                if (!go.zerstoert && go.transform.parent == null && !go.bleibtBeimLaden)
                {
                    Zerstoeren(go);
                }
            }
            zuZerstoeren.Clear();
            aktiveSzene = name;
            int erste = komponenten.Count;
            baut = true;
            try
            {
                bauer();
            }
            finally
            {
                baut = false;
            }
            for (int i = erste; i < komponenten.Count; i++)
            {
                if (komponenten[i] is MonoBehaviour mb && !mb.zerstoert && mb.gameObject.inSzene && mb.gameObject.activeInHierarchy)
                {
                    Erwecken(mb);
                }
            }
            SceneManager.SzeneGeladen(new Scene(name));
        }

        // Awake, then OnEnable when enabled; for a component added to an active scene object
        internal static void Erwecken(Component c)
        {
            if (baut || !(c is MonoBehaviour mb) || !c.gameObject.inSzene || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.erwacht)
            {
                mb.erwacht = true;
                Senden(mb, "Awake");
            }
            if (mb.enabled && !mb.eingeschaltet && !mb.zerstoert && mb.gameObject.activeInHierarchy)
            {
                Einschalten(mb);
            }
        }

        internal static void Aktivieren(GameObject go)
        {
            if (baut || !go.inSzene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.komponenten.ToArray())
            {
                Erwecken(c);
            }
            foreach (Transform kind in go.transform.kinder.ToArray())
            {
                Aktivieren(kind.gameObject);
            }
        }

        internal static void Deaktivieren(GameObject go)
        {
            foreach (Component c in go.komponenten.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.eingeschaltet)
                    {
                        Ausschalten(mb);
                    }
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform kind in go.transform.kinder.ToArray())
            {
                Deaktivieren(kind.gameObject);
            }
        }

        internal static void Einschalten(MonoBehaviour mb)
        {
            mb.eingeschaltet = true;
            Senden(mb, "OnEnable");
        }

        internal static void Ausschalten(MonoBehaviour mb)
        {
            mb.eingeschaltet = false;
            Senden(mb, "OnDisable");
        }

        private static void Zerstoeren(GameObject go)
        {
            if (go.zerstoert)
            {
                return;
            }
            Deaktivieren(go);
            Vernichten(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.kinder.Remove(go.transform);
            }
        }

        private static void Vernichten(GameObject go)
        {
            foreach (Component c in go.komponenten.ToArray())
            {
                if (c is MonoBehaviour mb && mb.erwacht)
                {
                    Senden(mb, "OnDestroy");
                }
                c.zerstoert = true;
                komponenten.Remove(c);
            }
            go.zerstoert = true;
            objekte.Remove(go);
            foreach (Transform kind in go.transform.kinder.ToArray())
            {
                Vernichten(kind.gameObject);
            }
        }

        private static void KomponenteZerstoeren(Component c)
        {
            if (c.zerstoert)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                if (mb.eingeschaltet)
                {
                    Ausschalten(mb);
                }
                mb.StopAllCoroutines();
                if (mb.erwacht)
                {
                    Senden(mb, "OnDestroy");
                }
            }
            c.zerstoert = true;
            c.gameObject.komponenten.Remove(c);
            komponenten.Remove(c);
        }

        // calls the message on the concrete type (the most derived declaration, any visibility); false when it has none
        internal static bool Senden(MonoBehaviour mb, string name, params object[] argumente)
        {
            MethodInfo methode = Methode(mb.GetType(), name);
            if (methode == null)
            {
                return false;
            }
            try
            {
                // The value returned by the message is dropped. An IEnumerator Start therefore
                // runs none of its body in this stub, unlike Unity, which runs such a Start as a
                // coroutine.
                methode.Invoke(mb, methode.GetParameters().Length == 0 ? null : argumente);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool HatMethode(MonoBehaviour mb, string name)
        {
            return Methode(mb.GetType(), name) != null;
        }

        private static MethodInfo Methode(Type typ, string name)
        {
            lock (methoden)
            {
                if (!methoden.TryGetValue((typ, name), out MethodInfo methode))
                {
                    for (Type t = typ; t != null && methode == null; t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == name && m.GetParameters().Length <= 1)
                            {
                                methode = m;
                                break;
                            }
                        }
                    }
                    methoden[(typ, name)] = methode;
                }
                return methode;
            }
        }

        internal static void AnwendungBeenden()
        {
            foreach (Component c in komponenten.ToArray())
            {
                if (c is MonoBehaviour mb && bereit(mb))
                {
                    Senden(mb, "OnApplicationQuit");
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        private readonly string szenenName;

        internal Scene(string name)
        {
            szenenName = name;
        }

        public string name
        {
            get { return szenenName; }
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Laufzeit.aktiveSzene);
        }

        public static void LoadScene(string sceneName)
        {
            Laufzeit.SzeneVormerken(sceneName);
        }

        internal static void SzeneGeladen(Scene szene)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> empfaenger in sceneLoaded.GetInvocationList())
            {
                try
                {
                    // The mode passed is always Single, even where the load was meant to be
                    // additive.
                    empfaenger(szene, LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
