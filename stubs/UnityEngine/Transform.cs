// Stand-in for Unity's engine: Transform (hierarchy, local and world position, rotation, scale, sibling order)
// and RectTransform (a Transform whose rect size the scene sets).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentFeld;
        [NonSerialized] internal readonly List<Transform> kinder = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentFeld; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentFeld == null ? this : parentFeld.root; }
        }

        public Vector3 position
        {
            get { return parentFeld == null ? localPosition : parentFeld.TransformPoint(localPosition); }
            set { localPosition = parentFeld == null ? value : parentFeld.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentFeld == null ? localRotation : parentFeld.rotation * localRotation; }
            set { localRotation = parentFeld == null ? value : Quaternion.Inverse(parentFeld.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentFeld == null ? localScale : Vector3.Scale(parentFeld.lossyScale, localScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 lokal = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentFeld == null ? lokal : parentFeld.localToWorldMatrix * lokal;
            }
        }

        public Vector3 TransformPoint(Vector3 punkt)
        {
            // Scales the point by the combined scale, rotates it and adds the world position, so
            // under a rotated parent with uneven scale the skew that Unity's full matrix gives is
            // lost.
            return position + rotation * Vector3.Scale(lossyScale, punkt);
        }

        public Vector3 InverseTransformPoint(Vector3 punkt)
        {
            Vector3 s = lossyScale;
            Vector3 p = Quaternion.Inverse(rotation) * (punkt - position);
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 weltPosition = position;
            Quaternion weltRotation = rotation;
            Vector3 weltSkala = lossyScale;
            bool warAktiv = gameObject.activeInHierarchy;
            bool warInSzene = gameObject.inSzene;
            if (parentFeld != null)
            {
                parentFeld.kinder.Remove(this);
            }
            parentFeld = p;
            if (p != null)
            {
                p.kinder.Add(this);
            }
            if (worldPositionStays)
            {
                position = weltPosition;
                rotation = weltRotation;
                Vector3 s = parentFeld == null ? Vector3.one : parentFeld.lossyScale;
                localScale = new Vector3(s.x == 0 ? 0 : weltSkala.x / s.x, s.y == 0 ? 0 : weltSkala.y / s.y, s.z == 0 ? 0 : weltSkala.z / s.z);
            }
            bool istAktiv = gameObject.activeInHierarchy && gameObject.inSzene;
            if (warAktiv && warInSzene && !istAktiv)
            {
                Laufzeit.Deaktivieren(gameObject);
            }
            else if (istAktiv && !(warAktiv && warInSzene))
            {
                Laufzeit.Aktivieren(gameObject);
            }
        }

        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return kinder[index];
        }

        public Transform Find(string n)
        {
            Transform aktuell = this;
            foreach (string teil in n.Split('/'))
            {
                Transform gefunden = null;
                foreach (Transform kind in aktuell.kinder)
                {
                    if (kind.name == teil)
                    {
                        gefunden = kind;
                        break;
                    }
                }
                if (gefunden == null)
                {
                    return null;
                }
                aktuell = gefunden;
            }
            return aktuell;
        }

        public void SetAsFirstSibling()
        {
            // Without a parent nothing moves in this stub, while Unity also reorders root objects
            // in the scene.
            if (parentFeld != null)
            {
                parentFeld.kinder.Remove(this);
                parentFeld.kinder.Insert(0, this);
            }
        }

        public void SetAsLastSibling()
        {
            if (parentFeld != null)
            {
                parentFeld.kinder.Remove(this);
                parentFeld.kinder.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return kinder.ToArray().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        // the size the scene gives it (Unity: anchors together, so sizeDelta is the rect's size; pivot in the centre)
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal void Uebernehmen(Transform alt)
        {
            localPosition = alt.localPosition;
            localRotation = alt.localRotation;
            localScale = alt.localScale;
            parentFeld = alt.parentFeld;
            if (parentFeld != null)
            {
                parentFeld.kinder[parentFeld.kinder.IndexOf(alt)] = this;
            }
            foreach (Transform kind in alt.kinder)
            {
                kind.parentFeld = this;
                kinder.Add(kind);
            }
        }
    }
}
