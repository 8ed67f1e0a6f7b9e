// Stand-in for the Unity engine: Transform and RectTransform (positions only, added up through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform up;

        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public Transform parent { get => up; set => SetParent(value); }

        public Transform root => up == null ? this : up.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            up?.children.Remove(this);
            up = parent;
            up?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            Host.Changed(gameObject, was);
        }

        //a name or a path such as "a/b", through direct children, inactive ones included
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        /// <summary>
        /// Only the position is subtracted here; Unity also undoes the rotation and scale of the
        /// transform.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    public class RectTransform : Transform
    {
    }
}
