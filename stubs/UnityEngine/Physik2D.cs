// Stand-in for Unity's engine: plain 2D physics. Rigidbody2D integrated each frame (forces, drag, torque), circle and
// box colliders (axis-aligned, scaled by the transform), triggers between overlapping colliders where one side has a
// Rigidbody2D (OnTriggerEnter2D/OnTriggerExit2D to both), Physics2D.OverlapCircleAll.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each physics step first moves every active body by its velocity after folding in that
    /// frame's accumulated force and torque. It then tests pairs of active colliders where one side
    /// has a body, sending exits for pairs that stopped overlapping before enters for new ones.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;

        private Vector2 kraft;
        private float drehmoment;

        public void AddForce(Vector2 force)
        {
            kraft += force;
        }

        public void AddRelativeForce(Vector2 relativeForce)
        {
            kraft += (Vector2)(transform.rotation * relativeForce);
        }

        public void AddTorque(float torque)
        {
            drehmoment += torque;
        }

        internal void Schritt(float dt)
        {
            // There is no gravity and no mass here: force adds straight to velocity as if mass
            // were 1, and bodies never fall, unlike Unity's default gravity scale of 1.
            velocity += kraft * dt;
            velocity *= 1 / (1 + dt * drag);
            angularVelocity += drehmoment * dt * 180 / Mathf.PI;
            angularVelocity *= 1 / (1 + dt * angularDrag);
            kraft = Vector2.zero;
            drehmoment = 0;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Mitte
        {
            get { return transform.position; }
        }

        internal virtual bool Ueberlappt(Vector2 punkt, float radius)
        {
            return false;
        }

        internal virtual bool Ueberlappt(Collider2D anderer)
        {
            return false;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WeltRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override bool Ueberlappt(Vector2 punkt, float r)
        {
            return Vector2.Distance(Mitte, punkt) < WeltRadius + r;
        }

        internal override bool Ueberlappt(Collider2D anderer)
        {
            return anderer.Ueberlappt(Mitte, WeltRadius);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Halbe
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            }
        }

        internal override bool Ueberlappt(Vector2 punkt, float r)
        {
            Vector2 m = Mitte;
            Vector2 h = Halbe;
            Vector2 naechster = new Vector2(Mathf.Clamp(punkt.x, m.x - h.x, m.x + h.x), Mathf.Clamp(punkt.y, m.y - h.y, m.y + h.y));
            return Vector2.Distance(naechster, punkt) < r || (punkt - naechster).magnitude == 0;
        }

        internal override bool Ueberlappt(Collider2D anderer)
        {
            if (anderer is BoxCollider2D box)
            {
                Vector2 d = Mitte - box.Mitte;
                Vector2 summe = Halbe + box.Halbe;
                return Mathf.Abs(d.x) < summe.x && Mathf.Abs(d.y) < summe.y;
            }
            return anderer.Ueberlappt(this);
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> beruehrungen = new HashSet<(Collider2D, Collider2D)>();

        private static bool aktiv(Collider2D c)
        {
            return !c.zerstoert && c.enabled && c.gameObject.inSzene && c.gameObject.activeInHierarchy;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> treffer = new List<Collider2D>();
            foreach (Component c in Laufzeit.komponenten)
            {
                if (c is Collider2D col && aktiv(col) && col.Ueberlappt(point, radius))
                {
                    treffer.Add(col);
                }
            }
            return treffer.ToArray();
        }

        internal static void Schritt(float dt)
        {
            List<Collider2D> collider = new List<Collider2D>();
            foreach (Component c in Laufzeit.komponenten.ToArray())
            {
                if (c is Rigidbody2D rb && rb.gameObject.inSzene && rb.gameObject.activeInHierarchy)
                {
                    rb.Schritt(dt);
                }
                if (c is Collider2D col && aktiv(col))
                {
                    collider.Add(col);
                }
            }
            HashSet<(Collider2D, Collider2D)> jetzt = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < collider.Count; i++)
            {
                for (int j = i + 1; j < collider.Count; j++)
                {
                    Collider2D a = collider[i];
                    Collider2D b = collider[j];
                    // isTrigger is never checked, so any overlap reports OnTriggerEnter2D and
                    // OnTriggerExit2D and nothing is pushed apart, whereas in Unity two
                    // non-trigger colliders collide instead.
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Ueberlappt(b))
                    {
                        jetzt.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in new List<(Collider2D, Collider2D)>(beruehrungen))
            {
                if (!jetzt.Contains((a, b)) && !jetzt.Contains((b, a)))
                {
                    beruehrungen.Remove((a, b));
                    Melden(a, b, "OnTriggerExit2D");
                }
            }
            foreach ((Collider2D a, Collider2D b) in jetzt)
            {
                if (!beruehrungen.Contains((a, b)) && !beruehrungen.Contains((b, a)) && aktiv(a) && aktiv(b))
                {
                    beruehrungen.Add((a, b));
                    Melden(a, b, "OnTriggerEnter2D");
                }
            }
        }

        private static void Melden(Collider2D a, Collider2D b, string nachricht)
        {
            foreach ((Collider2D selbst, Collider2D anderer) in new[] { (a, b), (b, a) })
            {
                if (selbst.zerstoert || !selbst.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in selbst.GetComponents<MonoBehaviour>())
                {
                    if (mb.enabled && mb.erwacht)
                    {
                        Laufzeit.Senden(mb, nachricht, anderer);
                    }
                }
            }
        }
    }
}
