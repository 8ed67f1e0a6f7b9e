// Stand-in for the Unity engine: UnityEngine.Object with Unity's "fake null", Destroy, DontDestroyOnLoad and Instantiate.
namespace UnityEngine
{
    public class Object
    {
        string objectName;

        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        //done at the end of the frame
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.pending.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child target marks its root as kept here; Unity keeps only root objects and warns
            // for any other.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null);

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, position);
    }
}
