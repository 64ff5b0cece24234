// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour with coroutines
// (yield return null, WaitForSeconds, a nested IEnumerator or Coroutine; stopped with their object).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectFeld;

        public GameObject gameObject
        {
            get { return gameObjectFeld; }
            internal set { gameObjectFeld = value; }
        }

        public Transform transform
        {
            get { return gameObjectFeld.transform; }
        }

        public override string name
        {
            get { return gameObjectFeld.name; }
            set { gameObjectFeld.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectFeld.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectFeld.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectFeld.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectFeld.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectFeld.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectFeld.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectFeld.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObjectFeld.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledFeld = true;

        public bool enabled
        {
            get { return enabledFeld; }
            set
            {
                if (enabledFeld == value)
                {
                    return;
                }
                enabledFeld = value;
                if (this is MonoBehaviour mb && mb.erwacht && gameObject.inSzene && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Laufzeit.Einschalten(mb);
                    }
                    else
                    {
                        Laufzeit.Ausschalten(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFeld && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool erwacht;
        [NonSerialized] internal bool eingeschaltet;
        [NonSerialized] internal bool gestartet;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Laufzeit.coroutinen.Add(c);
            c.Weiter();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Laufzeit.coroutinen)
            {
                if (c.besitzer == this)
                {
                    c.fertig = true;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float sekunden;

        public WaitForSeconds(float seconds)
        {
            sekunden = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour besitzer;
        internal bool fertig;
        private readonly Stack<IEnumerator> stapel = new Stack<IEnumerator>();
        private double wartenBis;
        private Coroutine wartetAuf;
        private int letztesFrame = -1;

        internal Coroutine(MonoBehaviour besitzer, IEnumerator routine)
        {
            this.besitzer = besitzer;
            stapel.Push(routine);
        }

        // once per frame after the Updates: goes on where it waits no more
        internal void Frame()
        {
            if (fertig || letztesFrame == Time.frameCount || Laufzeit.zeit < wartenBis || (wartetAuf != null && !wartetAuf.fertig))
            {
                return;
            }
            Weiter();
        }

        internal void Weiter()
        {
            letztesFrame = Time.frameCount;
            wartetAuf = null;
            wartenBis = 0;
            while (!fertig)
            {
                IEnumerator oben = stapel.Peek();
                bool weiter;
                try
                {
                    weiter = oben.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    fertig = true;
                    return;
                }
                if (!weiter)
                {
                    stapel.Pop();
                    if (stapel.Count == 0)
                    {
                        fertig = true;
                    }
                    continue;
                }
                object aktuell = oben.Current;
                if (aktuell is WaitForSeconds w)
                {
                    wartenBis = Laufzeit.zeit + w.sekunden - 1e-6;
                    return;
                }
                if (aktuell is Coroutine c)
                {
                    wartetAuf = c;
                    return;
                }
                if (aktuell is IEnumerator verschachtelt)
                {
                    stapel.Push(verschachtelt);
                    continue;
                }
                // In this stub, any other yielded value (null or any other object) just waits one
                // frame; Unity also honours its other yield instructions, such as
                // WaitForEndOfFrame.
                return;
            }
        }
    }
}
